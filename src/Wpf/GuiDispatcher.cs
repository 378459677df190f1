/*
 * Holds the dispatcher used for GUI-thread work, taken lazily from the running application or else
 * the first calling thread, unless Init sets one explicitly.
 */
using System.Windows;
using System.Windows.Threading;

namespace VocomViewModel.Wpf
{
   static public class GuiDispatcher
   {
      static public Dispatcher Dispatcher => ms_dDispatcher ?? Init();

      static Dispatcher ms_dDispatcher;


      static public Dispatcher Init()
      {
         return Init(Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher);
      }

      static public Dispatcher Init(Dispatcher _dDispatcher)
      {
         lock (typeof(GuiDispatcher))
            return (ms_dDispatcher = _dDispatcher);
      }
   }
}
