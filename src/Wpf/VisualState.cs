/*
 * Bindable visibility and enabled state for a view element, stored through the dictionary base so
 * each change notifies.
 */
using System.Windows;

namespace VocomViewModel.Wpf
{
   public class VisualState : INotifyPropertyChangedDictionaryImpl
   {
      public VisualState(bool isEnabled= true, Visibility visibility= Visibility.Visible)
      {
         // Visible is the enum's default, so setting it on a new object raises no event.
         Visibility = visibility;
         IsEnabled = isEnabled;
      }

      public Visibility Visibility
      {
         get { return GetValue<Visibility>(); }
         set { SetValue(value); }
      }

      public bool IsVisible
      {
         get { return Visibility == Visibility.Visible; }
      }

      public bool IsEnabled
      {
         get { return GetValue<bool>(); }
         set { SetValue(value); }
      }

      public void Show(bool? isEnabled = true)
      {
         Visibility = Visibility.Visible;
         if (isEnabled.HasValue)
            IsEnabled = isEnabled.Value;
      }

      /// <summary>
      /// A null isEnabled leaves IsEnabled unchanged; collapse set to false uses Hidden, which
      /// keeps the element's layout space.
      /// </summary>
      public void Hide(bool? isEnabled = false, bool collapse = true)
      {
         Visibility = collapse ? Visibility.Collapsed : Visibility.Hidden;
         if (isEnabled.HasValue)
            IsEnabled = isEnabled.Value;
      }
   }
}
