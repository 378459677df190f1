/*
 * A XAML markup extension yielding a command that pushes a TextBox's Text binding to its source;
 * the TextBox comes as the command parameter, and null is ignored.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VocomViewModel.Wpf
{
   public class TextboxTextBindingUpdateSourceExtension : MarkupExtension
   {
      public override object ProvideValue(IServiceProvider serviceProvider)
      {
         return new DelegateCommand<TextBox>((textbox) => textbox?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource());
      }

      public TextboxTextBindingUpdateSourceExtension()
      {
      }
   }
}
