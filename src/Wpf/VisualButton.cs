/*
 * A bindable button model whose Command raises Clicked with this object as sender; visibility and
 * enabling come from VisualState.
 */
using System;
using System.Windows;

namespace VocomViewModel.Wpf
{
   public class VisualButton : VisualState
   {
      public event EventHandler Clicked;

      public SimpleCommand Command { get; private set; }




      public VisualButton(bool isEnabled= true, Visibility visibility= Visibility.Visible) : base(isEnabled, visibility)
      {
         Command = new SimpleCommand(() => Clicked?.Invoke(this, EventArgs.Empty));
      }
   }
}
