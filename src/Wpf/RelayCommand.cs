/*
 * Two ICommand implementations whose CanExecuteChanged is routed to
 * CommandManager.RequerySuggested, so WPF re-queries them on its own input and focus changes.
 * RelayCommand forwards to delegates given at construction. AsyncRelayCommand awaits a
 * task-returning method and reports itself not executable while a run is in progress.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VocomViewModel.Wpf
{
   /// <summary>
   ///   Relay Command class.
   /// </summary>
   public class RelayCommand : ICommand
   {
      /// <summary>
      ///   Event handler manager.
      /// </summary>
      public event EventHandler CanExecuteChanged
      {
         add => CommandManager.RequerySuggested += value;
         remove => CommandManager.RequerySuggested -= value;
      }



      #region Constructor
      /// <summary>
      ///  Constructor
      /// </summary>
      /// <param name="_actionExecuteMethod">Execute method.</param>
      /// <param name="_funcCanExecuteMethod">Can execute method.</param>
      public RelayCommand(Action<object> _actionExecuteMethod, Func<object, bool> _funcCanExecuteMethod)
      {
         m_actionExecuteMethod = _actionExecuteMethod;
         m_funcCanExecuteMethod = _funcCanExecuteMethod;
      }
      #endregion



      /// <summary>
      ///   Can Execute method.
      /// </summary>
      /// <param name="parameter">Current execution parameter.</param>
      /// <returns>True if can be launched.</returns>
      public bool CanExecute(object parameter)
      {
         // Without a predicate this command is never executable; in AsyncRelayCommand, a missing
         // predicate allows execution.
         return m_funcCanExecuteMethod != null && m_funcCanExecuteMethod(parameter);
      }

      /// <summary>
      ///   Execute Method.
      /// </summary>
      /// <param name="parameter">Current execution parameter.</param>
      public void Execute(object parameter)
      {
         // A null action makes execution a no-op.
         m_actionExecuteMethod?.Invoke(parameter);
      }



      readonly private Action<object> m_actionExecuteMethod;
      readonly private Func<object, bool> m_funcCanExecuteMethod;
   }



   public class AsyncRelayCommand : ICommand
   {
      public AsyncRelayCommand(Func<object, Task> executeMethod, Predicate<object> canExecutePredicate = null)
      {
         this.executeMethod = executeMethod;
         this.canExecutePredicate = canExecutePredicate;
      }

      /// <summary>
      /// The isExecuting check disables bound controls during a run, so the UI cannot start a
      /// second one.
      /// </summary>
      public bool CanExecute(object parameter) => !isExecuting && (canExecutePredicate == null || canExecutePredicate(parameter));

      public event EventHandler CanExecuteChanged
      {
         add => CommandManager.RequerySuggested += value;
         remove => CommandManager.RequerySuggested -= value;
      }

      public static void RaiseCanExecuteChanged()
      {
         // Affects every command listening to RequerySuggested, not only this one.
         CommandManager.InvalidateRequerySuggested();
      }

      public async void Execute(object parameter)
      {
         try
         {
            // The flag is set before the await, so controls can be disabled while the task runs;
            // finally resets it even when the task faults.
            isExecuting = true;
            RaiseCanExecuteChanged();
            await executeMethod(parameter);
         }
         finally
         {
            isExecuting = false;
            RaiseCanExecuteChanged();
         }
      }

      private readonly Func<object, Task> executeMethod;
      private readonly Predicate<object> canExecutePredicate;
      private bool isExecuting = false;
   }
}
