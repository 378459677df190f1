/*
 * Stores property values in a dictionary keyed by the caller's member name, so derived properties
 * need only GetValue and SetValue. SetValue notifies through the base class only on a real change,
 * and the Safe variants first move onto the GUI dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using VocomViewModel.Wpf;

namespace VocomViewModel
{
   [Serializable]
   public class INotifyPropertyChangedDictionaryImpl : INotifyPropertyChangedImpl
   {
      private readonly Dictionary<string, object> m_PropertyValues = new Dictionary<string, object>();



      public INotifyPropertyChangedDictionaryImpl()
      {
      }

      public INotifyPropertyChangedDictionaryImpl(bool fireAsync)
       : base(fireAsync)
      { }





      /// <summary>
      /// A key never set reads as default(T), so an unset bool is false and an unset reference is
      /// null.
      /// </summary>
      protected T GetValue<T>([CallerMemberName] string key = null)
      {
         if (key == null || !m_PropertyValues.ContainsKey(key))
            return default(T);

         return (T)m_PropertyValues[key];
      }


      protected static void SafeInvoke(Action action)
      {
         if (GuiDispatcher.Dispatcher.CheckAccess())
            action();
         else
            GuiDispatcher.Dispatcher.Invoke(action);
      }


      /// <summary>
      /// Invoke blocks until the GUI thread has stored the value, so the returned change flag is
      /// still accurate.
      /// </summary>
      protected bool SafeSetValue<T>(T value, [CallerMemberName] string key = null)
      {
         if(GuiDispatcher.Dispatcher.CheckAccess())
         {
            return SetValue(value, key);
         }

         return GuiDispatcher.Dispatcher.Invoke(() => SetValue(value, key));
      }


      protected bool SetValue<T>(T value, [CallerMemberName] string key = null)
      {
         var oldValue = GetValue<T>(key);

         m_PropertyValues[key] = value;


         // Boxed value types always differ by reference, so object.Equals decides; storing 5 over
         // 5 gives false and raises nothing.
         bool r = (object)oldValue != (object)value && !object.Equals(oldValue, value);

         if (r)
            NotifyPropertyChanged(oldValue, value, key);

         return r;
      }


      protected bool IsValueEqual<T>(T value, [CallerMemberName] string key = null)
      {
         return object.Equals(GetValue<T>(key), value);
      }

      protected bool CheckValueChanged<T>(T value, [CallerMemberName] string key = null)
      {
         return !object.Equals(GetValue<T>(key), value);
      }
   }
}
