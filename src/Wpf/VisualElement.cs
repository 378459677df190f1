/*
 * A visual state holding one typed Value, stored under the key Value, whose validator runs only
 * when a set really changes it.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace VocomViewModel.Wpf
{
   public class VisualElement<T> : ValidateableElement
   {
      public VisualElement(bool isEnabled= true, Visibility visibility= Visibility.Visible) : base(isEnabled, visibility)
      {
      }


      public virtual T Value
      {
         get { return GetValue<T>(); }
         set { if (SetValue(value)) Validator?.Invoke(); }
      }
   }
}
