/*
 * A selectable combo box entry made of a value plus the text shown, which ToString returns for
 * displays without an item template.
 */
using System.Windows;

namespace VocomViewModel.Wpf
{
   public class ComboItem<T> : VisualElement<T>
   {
      public string DisplayName { get; }


      public ComboItem(T value, string displayName) : base(true, Visibility.Visible)
      {
         Value = value;
         DisplayName = displayName;
      }


      public override string ToString()
      {
         return DisplayName;
      }
   }
}
