/*
 * Adds a validity flag and a validation callback that derived elements, such as VisualElement,
 * invoke when their value changes.
 */
using System;
using System.Windows;

namespace VocomViewModel.Wpf
{
   public abstract class ValidateableElement : VisualState
   {
      public bool IsValid { 
         get { return GetValue<bool>(); } 
         set { SetValue(value); } 
      }


      public Action Validator { get; set; }


      protected ValidateableElement(bool isEnabled= true, Visibility visibility= Visibility.Visible) : base(isEnabled, visibility)
      {
      }
   }
}
