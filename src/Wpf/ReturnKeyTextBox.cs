/*
 * A text box that pushes its Text binding to the source when Return is released, without waiting
 * for the binding's own update trigger.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VocomViewModel.Wpf
{
   public class ReturnKeyTextBox : TextBox
   {
      protected override void OnKeyUp(KeyEventArgs e)
      {
         base.OnKeyUp(e);
         if (e.Key == Key.Return)
         {
            UpdateSource();
         }
      }

      public void UpdateSource()
      {
         GetBindingExpression(TextProperty)?.UpdateSource();
      }
   }
}
