/*
 * Implements INotifyPropertyChanged with three extras. Properties marked with
 * ControlledByAttribute are notified together with the property they depend on. Events can be
 * queued while suspended, and with fireAsync they are posted to the GUI dispatcher instead of
 * being raised at once. Dependencies are read by reflection once per runtime type, expanded to
 * their transitive closure and cached in a static table shared by all instances. All raising goes
 * through NotifyPropertyChanged(PropertyChangedEventArgs), which either invokes the handlers
 * directly or appends to the queue that FireAll drains.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using VocomViewModel.Wpf;

namespace VocomViewModel
{
   [Serializable]
   public class INotifyPropertyChangedImpl : INotifyPropertyChanged
   {
      /// <summary>
      /// Per-type cache of dependency tables, filled on the first construction of each type and
      /// guarded by locking on itself.
      /// </summary>
      static private readonly Dictionary<Type, Dictionary<string, List<string>>> ctrlTables = new Dictionary<Type, Dictionary<string, List<string>>>();


      /// <summary>
      /// Maps a controlling property name to every property that depends on it, directly or
      /// transitively.
      /// </summary>
      private readonly Dictionary<string, List<string>> ctrlTable;


      private readonly bool fireAsync;
      public INotifyPropertyChangedImpl()
      : this(false)
      { }


      public INotifyPropertyChangedImpl(bool fireAsync)
      {
         this.fireAsync = fireAsync;
         // GetType returns the runtime type, so attributes on a subclass's properties are
         // included.
         ctrlTable = GetCtrlTable(GetType());
      }


      public void PrintCtrlTable()
      {
         foreach (KeyValuePair<string, List<string>> kvp in ctrlTable)
         {
            Console.WriteLine(kvp.Key + ":");
            foreach (string s in kvp.Value)
               Console.WriteLine("  - " + s);
         }
      }

      public static void PrintCtrlTables()
      {
         foreach (var kvp0 in ctrlTables)
         {
            Console.WriteLine(String.Format("Type: {0}", kvp0.Key));
            foreach (KeyValuePair<string, List<string>> kvp1 in kvp0.Value)
            {
               Console.WriteLine("  " + kvp1.Key + ":");
               foreach (string s in kvp1.Value)
                  Console.WriteLine("    - " + s);
            }
         }
      }



      /// <summary>
      /// The queue doubles as the lock object for suspended, so it must exist before any Suspend or
      /// Resume call; that is why deserialization recreates it.
      /// </summary>
      [NonSerialized]
      private Queue<PropertyChangedEventArgs> eventQueue = new Queue<PropertyChangedEventArgs>();
      private bool suspended = false;

      /// <summary>
      /// Queued events are not serialized; a deserialized object starts with an empty queue.
      /// </summary>
      [OnDeserialized]
      private void OnDeserialized(StreamingContext context)
      {
         eventQueue = new Queue<PropertyChangedEventArgs>();
      }

      public bool IsSuspendedPropertyChanged => suspended;

      /// <summary>
      /// While suspended, events go to the queue instead of the handlers until
      /// ResumePropertyChanged is called.
      /// </summary>
      public void SuspendPropertyChanged()
      {
         lock (eventQueue)
         {
            suspended = true;
         }
      }

      /// <summary>
      /// Handlers run outside the lock, and the queued events are raised synchronously or posted
      /// depending on fireAsync; calling this when not suspended does nothing.
      /// </summary>
      public void ResumePropertyChanged()
      {
         bool fireIt = false;
         lock (eventQueue)
         {
            if (suspended)
            {
               fireIt = eventQueue.Count > 0;
               suspended = false;
            }
         }
         if(fireIt)
         {
            if (fireAsync)
               FireAllAsync();
            else
               FireAll();
         }
      }

      /// <summary>
      /// Drops queued events without raising them, for example to discard notifications collected
      /// during a suspension.
      /// </summary>
      public void ClearPropertyChanged()
      {
         lock (eventQueue)
         {
            eventQueue.Clear();
         }
      }



      [field: NonSerialized]
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises the property itself, then each dependent once. For example, with C controlled by B
      /// and B controlled by A, notifying A raises A, B and C.
      /// </summary>
      protected virtual void NotifyPropertyChanged([CallerMemberName] string propName = null)
      {
         NotifyPropertyChanged(new PropertyChangedEventArgs(propName));
         foreach (string s in EnumCtrlList(ctrlTable, propName))
            NotifyPropertyChanged(new PropertyChangedEventArgs(s));
      }

      /// <summary>
      /// Only the named property gets its old and new values in a PropertyChangedEventArgsEx;
      /// dependents get plain args, since their values are not known here.
      /// </summary>
      protected virtual void NotifyPropertyChanged(object oldValue, object newValue, [CallerMemberName] string propName = null)
      {
         NotifyPropertyChanged(new PropertyChangedEventArgsEx(propName, oldValue, newValue));
         foreach (string s in EnumCtrlList(ctrlTable, propName))
            NotifyPropertyChanged(new PropertyChangedEventArgs(s));
      }



      /// <summary>
      /// Without fireAsync or a suspension, handlers run synchronously on the calling thread.
      /// Otherwise the event is queued, but only if there is a subscriber, so events raised with no
      /// handler are not kept for later.
      /// </summary>
      protected virtual void NotifyPropertyChanged(PropertyChangedEventArgs args)
      {
         if (fireAsync || suspended)
         {
            // Enqueue returns true only for the first event into an empty queue, so one dispatcher
            // post drains a whole burst and later events join the pending batch.
            if (PropertyChanged != null && Enqueue(args))
            {
               if(!suspended)
                  FireAllAsync();
            }
         }
         else
            PropertyChanged?.Invoke(this, args);
      }

      void FireAllAsync()
      {
         GuiDispatcher.Dispatcher.BeginInvoke(new Action(() => FireAll()));
      }

      /// <summary>
      /// Each event is dequeued under the lock and raised outside it, so handlers may raise new
      /// events that this same loop picks up.
      /// </summary>
      void FireAll()
      {
         while (Dequeue(out PropertyChangedEventArgs ev))
            PropertyChanged?.Invoke(this, ev);
      }


      /// <summary>
      /// Only valid in async or suspended mode; the returned flag tells whether the queue was empty
      /// before this event.
      /// </summary>
      private bool Enqueue(PropertyChangedEventArgs _PropertyChangedEventArgs)
      {
         if (!fireAsync && !suspended)
            throw new InvalidOperationException("Enqueue() must not be called if fireAsync is not activated");

         bool r = false;
         lock (eventQueue)
         {
            r = eventQueue.Count == 0;
            eventQueue.Enqueue(_PropertyChangedEventArgs);
         }

         return r;
      }

      private bool Dequeue(out PropertyChangedEventArgs _PropertyChangedEventArgs)
      {
         lock (eventQueue)
         {
            _PropertyChangedEventArgs = eventQueue.Count == 0 ? null : eventQueue.Dequeue();
         }
         return _PropertyChangedEventArgs != null;
      }


      /// <summary>
      /// Each ControlledBy(X) on property P adds P to X's list. A name that is not a property of
      /// the type throws InvalidProgramException at first construction. The lock makes concurrent
      /// first constructions build the table only once.
      /// </summary>
      private static Dictionary<string, List<string>> GetCtrlTable(Type _Type)
      {
         Dictionary<string, List<string>> r;
         lock (ctrlTables)
         {
            if (!ctrlTables.TryGetValue(_Type, out r))
            {
               r = new Dictionary<string, List<string>>();

               foreach (PropertyInfo propInfo in _Type.GetProperties())
               {
                  foreach (ControlledByAttribute aCtrl in propInfo.GetCustomAttributes(typeof(ControlledByAttribute), true))
                  {
                     PropertyInfo ctrlPropInfo = _Type.GetProperty(aCtrl.ControlledBy);
                     if (ctrlPropInfo == null)
                        throw new InvalidProgramException($"Property '{propInfo.Name}' refers to non-existing property '{aCtrl.ControlledBy}' (Source: ControlledByAttribute in class '{propInfo.DeclaringType}')");

                     GetCtrlList(r, ctrlPropInfo.Name).Add(propInfo.Name);
                  }
               }

               // Deep copy (transitive closure), so we don't have to iterate ctrlTable any more because it is incomplete

               DeepLookupCtrlTable(r);
               ctrlTables.Add(_Type, r);
            }
         }
         return r;
      }

      private static List<string> GetCtrlList(Dictionary<string, List<string>> _CtrlTable, string _strKey)
      {
         List<string> r;
         if (!_CtrlTable.TryGetValue(_strKey, out r))
         {
            r = new List<string>();
            _CtrlTable.Add(_strKey, r);
         }

         return r;
      }

      private static IEnumerable<string> EnumCtrlList(Dictionary<string, List<string>> _CtrlTable, string _strKey)
      {
         if (_strKey != null && _CtrlTable.TryGetValue(_strKey, out List<string> l))
         {
            foreach (string sCtrlByKey in l)
               yield return sCtrlByKey;
         }
      }

      /// <summary>
      /// Repeats passes until no list grows; each pass adds to every key's list all properties
      /// reachable through DeepEnumCtrlList. Example: {A:[B], B:[C]} becomes {A:[B,C], B:[C]}.
      /// </summary>
      private static void DeepLookupCtrlTable(Dictionary<string, List<string>> _CtrlTable)
      {
         bool found;
         do
         {
            found = false;

            foreach (string sKey in _CtrlTable.Keys)
            {
               if (_CtrlTable.TryGetValue(sKey, out List<string> l))
               {
                  foreach (string sOwnerKey in DeepEnumCtrlList(_CtrlTable, sKey))
                  {
                     if (!l.Contains(sOwnerKey))
                     {
                        l.Add(sOwnerKey);
                        found = true;
                     }
                  }
               }
            }
         } while (found);
      }

      /// <summary>
      /// Each key's list is expanded once, so properties that control each other end the recursion.
      /// </summary>
      private static IEnumerable<string> DeepEnumCtrlList(Dictionary<string, List<string>> _CtrlTable, string _strKey, HashSet<string> visited = null)
      {
         visited = visited ?? new HashSet<string>();
         if (visited.Add(_strKey) && _CtrlTable.TryGetValue(_strKey, out List<string> l))
         {
            // The snapshot is needed because DeepLookupCtrlTable adds to these lists while this
            // lazy enumeration is still running, which would otherwise make the list iterator
            // throw.
            foreach (string sCtrlByKey in l.ToArray())
            {
               yield return sCtrlByKey;

               foreach (string sOwnerKey in DeepEnumCtrlList(_CtrlTable, sCtrlByKey, visited))
                  yield return sOwnerKey;
            }
         }
      }
   }
}
