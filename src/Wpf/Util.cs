/*
 * Helpers that walk the WPF visual tree downward to find descendants by type and name, and upward
 * to find the nearest ancestor of a type or a window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace VocomViewModel.Wpf
{
   static public class Util
   {
      /// <summary>
      /// Depth-first search that returns the first T with the given name, or the first T at all
      /// when childName is null or empty. A T whose name differs is neither returned nor searched
      /// below, and a null parent gives null.
      /// </summary>
      static public T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
      {
         T foundChild = null;

         if(parent != null)
         {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
               DependencyObject child = VisualTreeHelper.GetChild(parent, i);

               if (child is T t)
               {
                  if (!string.IsNullOrEmpty(childName))
                  {
                     if (child is FrameworkElement frameworkElement && frameworkElement.Name == childName)
                     {
                        foundChild = t;
                        break;
                     }
                  }
                  else
                  {
                     foundChild = t;
                     break;
                  }
               }
               else
               {
                  foundChild = FindChild<T>(child, childName);
                  if (foundChild != null)
                     break;
               }
            }
         }

         return foundChild;
      }


      /// <summary>
      /// Lazy pre-order walk: each match is yielded before its own descendants, and matches nested
      /// inside other matches are included.
      /// </summary>
      static public IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
      {
         if (depObj != null)
         {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
               DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
               if (child is T result)
                  yield return result;

               foreach (T childOfChild in FindVisualChildren<T>(child))
                  yield return childOfChild;
            }
         }
      }


      /// <summary>
      /// Returns the first match in that pre-order walk, or null.
      /// </summary>
      static public T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
      {
         return FindVisualChildren<T>(depObj).FirstOrDefault();
      }


      static public Window FindParentOrActiveOrMainWindow(DependencyObject depObj)
      {
         // Falls back from the ancestor window to the active window, then to the first application
         // window; returns null without an application.
         return FindParent<Window>(depObj) ?? Application.Current?.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current?.Windows.OfType<Window>().FirstOrDefault();
      }


      static public ScrollViewer FindParentScrollViewer(DependencyObject depObj)
      {
         return FindParent<ScrollViewer>(depObj);
      }


      /// <summary>
      /// Starts at the parent, so depObj itself is never returned even if it is a T.
      /// </summary>
      static public T FindParent<T>(DependencyObject depObj) where T : DependencyObject
      {
         if (depObj != null)
         {
            for (DependencyObject parentObject = VisualTreeHelper.GetParent(depObj); parentObject != null; parentObject = VisualTreeHelper.GetParent(parentObject))
            {
               if (parentObject is T t)
                  return t;
            }
         }
         return null;
      }
   }
}
