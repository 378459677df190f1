/*
 * Holds the choices for a combo box and maps the selected item to a typed Value, falling back to a
 * default value when nothing is selected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace VocomViewModel.Wpf
{
   public class ComboItemList<T> : VisualElement<T>
   {
      private readonly T defaultValue;


      public ObservableCollection<ComboItem<T>> Items { get; } = new ObservableCollection<ComboItem<T>>();

      public virtual ComboItem<T> SelectedItem
      {
         get { return GetValue<ComboItem<T>>(); }
         set { if (SetValue(value)) Validator?.Invoke(); }
      }


      public ComboItemList(T defaultValue) : base(true, Visibility.Visible)
      {
         this.defaultValue = defaultValue;
      }

      public ComboItem<T> Add(T value, string displayName)
      {
         var r = new ComboItem<T>(value, displayName);
         Items.Add(r);
         return r;
      }

      /// <summary>
      /// Notifying SelectedItem also notifies Value. Setting a value that no item holds selects the
      /// default's item, or null if no item holds the default either.
      /// </summary>
      [ControlledBy("SelectedItem")]
      public override T Value {
         get { return SelectedItem != null ? SelectedItem.Value : defaultValue; }
         set { SelectedItem = Items.FirstOrDefault(item => object.Equals(item.Value, value)) ?? Items.FirstOrDefault(item => object.Equals(item.Value, defaultValue)); }
      }
   }
}
