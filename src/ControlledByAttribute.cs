/*
 * Marks a property as also changed whenever the named property changes; several marks are allowed
 * and overrides inherit them.
 */
using System;

namespace VocomViewModel
{
   [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
   public sealed class ControlledByAttribute : Attribute
   {
      public ControlledByAttribute(string controlledBy)
      {
         ControlledBy = controlledBy;
      }

      public string ControlledBy { get; private set; }
   }
}
