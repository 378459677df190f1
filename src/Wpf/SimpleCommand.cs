/*
 * Lightweight ICommand types for view models. DelegateCommand hands the parameter to an action as
 * T. SimpleCommand runs a parameterless action and, as a notifying object, lets subclasses add
 * bindable state. SimpleCommandEx adds IsEnabled and Visibility, and raises enable changes through
 * CanExecuteChanged.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace VocomViewModel.Wpf
{
   public class DelegateCommand<T> : ICommand where T : class
   {
      public event EventHandler CanExecuteChanged;



      private readonly Action<T> m_aAction;



      public DelegateCommand(Action<T> action)
      {
         m_aAction = action;
      }



      public virtual bool CanExecute(object parameter)
      {
         return true;
      }

      public void Execute(object parameter)
      {
         // A parameter of another type arrives as null because of the as cast.
         m_aAction(parameter as T);
      }
   }


   public class SimpleCommand : INotifyPropertyChangedDictionaryImpl, ICommand
   {
      public event EventHandler CanExecuteChanged;




      private readonly Action m_aAction;



      
      public SimpleCommand(Action action)
      {
         m_aAction = action;
      }



      public virtual bool CanExecute(object parameter)
      {
         return true;
      }


      /// <summary>
      /// Bound controls call CanExecute again after this event.
      /// </summary>
      protected void NotifyCanExecuteChanged()
      {
         CanExecuteChanged?.Invoke(this, EventArgs.Empty);
      }


      public void Execute(object parameter)
      {
         m_aAction();
      }
   }


   public class SimpleCommandEx : SimpleCommand
   {
      public SimpleCommandEx(Action action, bool enabled = true, bool visible = true) : base(action)
      {
         IsEnabled = enabled;
         Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
      }

      public bool IsEnabled
      {
         get { return GetValue<bool>(); }
         // Only a real change raises CanExecuteChanged; the constructor's IsEnabled = true changes
         // the unset false, so it notifies.
         set { if (SetValue(value)) NotifyCanExecuteChanged(); }
      }

      public Visibility Visibility
      {
         get { return GetValue<Visibility>(); }
         set { SetValue(value); }
      }

      /// <summary>
      /// Changing Visibility also raises IsVisible through the dependency table.
      /// </summary>
      [ControlledBy("Visibility")]
      public bool IsVisible
      {
         get { return Visibility == Visibility.Visible; }
         set { Visibility = (value ? Visibility.Visible : Visibility.Collapsed); }
      }

      public override bool CanExecute(object parameter)
      {
         return IsEnabled;
      }
   }
}
