/*
 * Property change event arguments that also carry the old and new value, as SetValue raises them
 * for the changed property itself.
 */
using System.ComponentModel;

namespace VocomViewModel
{
   public class PropertyChangedEventArgsEx : PropertyChangedEventArgs
   {
      public PropertyChangedEventArgsEx(string propertyName, object oldValue, object newValue) : base(propertyName)
      {
         OldValue = oldValue;
         NewValue = newValue;
      }

      public object OldValue { get; }
      public object NewValue { get; }
   }
}
