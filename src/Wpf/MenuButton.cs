using System;
using System.Linq;
using System.Windows;

namespace VocomViewModel.Wpf
{
   public class MenuButton<T> : VisualElement<T>
   {
      private readonly T[] values;


      /// <summary>
      ///   Event raised when clicked.
      /// </summary>
      public event Action<T> Clicked;




      /// <summary>
      ///   Constructs the MenuButton.
      /// </summary>
      public MenuButton(params T[] values) : base(true, Visibility.Visible)
      {
         this.values = values;
         // Clicked receives the first value; a click with no values throws
         // InvalidOperationException.
         Command = new SimpleCommand(() => Clicked?.Invoke(this.values.First()));
      }




      /// <summary>
      ///   Gets the command.
      /// </summary>
      public SimpleCommand Command { get; private set; }


      /// <summary>
      ///   Gets or sets the value.
      /// </summary>
      public override T Value
      {
         get { return base.Value; }
         set
         {
            base.Value = value;
            // Tag is "True" when the value is one of this button's values, otherwise empty. It is
            // set after base.Value, so Validator still sees the old Tag.
            Tag = values.Contains(value) ? "True" : "";
         }
      }

      public string Tag
      {
         get { return GetValue<string>(); }
         set { SetValue(value); }
      }
   }
}
