using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace VocomViewModel.Wpf
{
   static public class WindowHelper
   {
      [DllImport("user32.dll")]
      static extern int SendMessage(System.IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam);
      const int WM_SYSCOMMAND = 0x0112;
      const int SC_CLOSE = 0xF060;



      static public System.IntPtr GetWindowHandle(Window window)
      {
         // Zero until the window's source has been created.
         return new WindowInteropHelper(window).Handle;
      }



      /// <summary>
      /// Pushes every binding on the focused element to its source, as losing focus would.
      /// </summary>
      static public void TriggerLostFocusBinding()
      {
         if (Keyboard.FocusedElement is FrameworkElement frameworkElement)
         {
            // SetValues limits this to properties with a set value, which includes bound ones.
            PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(frameworkElement, new Attribute[] { new PropertyFilterAttribute(PropertyFilterOptions.SetValues) });
            foreach(PropertyDescriptor descriptor in propertyDescriptors)
            {
               var dpd = DependencyPropertyDescriptor.FromProperty(descriptor);
               if(dpd != null && dpd.DependencyProperty != null)
               {
                  frameworkElement.GetBindingExpression(dpd.DependencyProperty)?.UpdateSource();
               }
            }
         }
      }


      static public Window FindTopLevelControl(FrameworkElement control)
      {
         Window w = control as Window;
         if (w != null)
            return w;

         try
         {
            // Walks the logical Parent chain. A parent that is not a FrameworkElement ends the
            // walk, and null is returned.
            while (control?.Parent is FrameworkElement parent)
            {
               control = parent;
               w = control as Window;
               if (w != null)
                  return w;
            }
         }
         catch
         {
            //Ignore all and return null
         }

         return null;
      }


      static public void SendMoveCursorEnd()
      {
         PresentationSource currentActiveSource = Keyboard.PrimaryDevice.ActiveSource;
         if (currentActiveSource != null)
         {
            // One args object serves both key-down and key-up; RoutedEvent changes between the two
            // ProcessInput calls, and Handled is cleared so that key-up is not delivered as handled.
            KeyEventArgs endKeyEvent = new KeyEventArgs(Keyboard.PrimaryDevice, currentActiveSource, 0, Key.End);
            endKeyEvent.RoutedEvent = Keyboard.KeyDownEvent;

            InputManager.Current.ProcessInput(endKeyEvent);
            endKeyEvent.RoutedEvent = Keyboard.KeyUpEvent;
            endKeyEvent.Handled = false;

            InputManager.Current.ProcessInput(endKeyEvent);
         }
      }



      static public void SendCloseWindowAltF4(FrameworkElement control)
      {
         SendCloseWindowAltF4(control, System.IntPtr.Zero);
      }

      static public void SendCloseWindowAltF4(FrameworkElement control, System.IntPtr lParam)
      {
         // SC_CLOSE through WM_SYSCOMMAND closes like the system menu or Alt+F4, so Closing
         // handlers run. SendMessage waits until the message is handled. An element outside the
         // logical tree, e.g. from a data template, finds its window through the visual tree.
         SendMessage(GetWindowHandle(FindTopLevelControl(control) ?? Window.GetWindow(control)), WM_SYSCOMMAND, (System.IntPtr)SC_CLOSE, lParam);
      }
   }
}
