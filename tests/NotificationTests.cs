/*
 * Tests change notification. Dependents declared with ControlledBy are raised after their
 * property, transitively and without hanging on a cycle, and an unknown name fails at
 * construction. Suspended notifications are queued and then replayed or discarded.
 * Dictionary-backed properties carry old and new values and stay silent on equal values, and the
 * dependency tables print in a fixed text format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace VocomViewModel.Tests
{
   public class NotificationTests
   {
      /// <summary>
      /// C is controlled by B and B by A, so A raises A, B and C.
      /// </summary>
      class Chain : INotifyPropertyChangedImpl
      {
         private int m_A;

         public int A
         {
            get { return m_A; }
            set { m_A = value; NotifyPropertyChanged(); }
         }

         [ControlledBy("A")]
         public int B
         {
            get { return A * 2; }
            // Setting B goes through A first, so one assignment raises A, B and C from A's setter
            // and then B and C again from its own call.
            set { A = value / 2; NotifyPropertyChanged(); }
         }

         [ControlledBy("B")]
         public int C => B + 1;
      }

      /// <summary>
      /// X and Y control each other.
      /// </summary>
      class Loop : INotifyPropertyChangedImpl
      {
         /// <summary>
         /// With X and Y each controlling the other, setting X must still finish and raise Y.
         /// </summary>
         [ControlledBy("Y")]
         public int X
         {
            get { return 0; }
            set { NotifyPropertyChanged(); }
         }

         [ControlledBy("X")]
         public int Y => 0;
      }

      class Broken : INotifyPropertyChangedImpl
      {
         [ControlledBy("Missing")]
         public int D => 0;
      }

      [Serializable]
      class Person : INotifyPropertyChangedDictionaryImpl
      {
         public string First
         {
            get { return GetValue<string>(); }
            set { SetValue(value); }
         }

         [ControlledBy("First")]
         public string Full => "Dr. " + First;

         public int Age
         {
            get { return GetValue<int>(); }
            set { SetValue(value); }
         }

         /// <summary>
         /// Stores a string under the key that Age reads as int.
         /// </summary>
         public string AgeText
         {
            // The explicit name stores under Age's key, so Age then reads a string as int.
            set { SetValue(value, nameof(Age)); }
         }

         public bool IsFirst(string value) => IsValueEqual(value, nameof(First));

         public bool ChangesFirst(string value) => CheckValueChanged(value, nameof(First));
      }


      /// <summary>
      /// Subscribes a collector and returns the live list, so events raised later show up in it.
      /// </summary>
      static List<PropertyChangedEventArgs> Record(INotifyPropertyChanged source)
      {
         var events = new List<PropertyChangedEventArgs>();
         source.PropertyChanged += (sender, e) => events.Add(e);
         return events;
      }

      static string[] Names(List<PropertyChangedEventArgs> events) => events.ConvertAll(e => e.PropertyName).ToArray();


      [Fact]
      public void ChangeRaisesPropertyThenAllDependentsTransitively()
      {
         var chain = new Chain();
         var events = Record(chain);

         chain.A = 3;
         Assert.Equal(new[] { "A", "B", "C" }, Names(events));

         events.Clear();
         chain.B = 8;
         // B = 8 sets A to 4, which raises A, B and C, and then B's own notification raises B and
         // C.
         Assert.Equal(new[] { "A", "B", "C", "B", "C" }, Names(events));

         var loop = new Loop();
         events = Record(loop);
         loop.X = 1;
         Assert.Contains("Y", Names(events));
      }

      [Fact]
      public void ControlledByUnknownPropertyThrowsInConstructor()
      {
         var ex = Assert.Throws<InvalidProgramException>(() => new Broken());
         Assert.Contains("'Missing'", ex.Message);
      }

      [Fact]
      public void SuspendQueuesAndResumeReplaysInOrder()
      {
         var chain = new Chain();
         var events = Record(chain);

         chain.SuspendPropertyChanged();
         Assert.True(chain.IsSuspendedPropertyChanged);
         chain.A = 1;
         chain.B = 4;
         Assert.Empty(events);

         chain.ResumePropertyChanged();
         Assert.False(chain.IsSuspendedPropertyChanged);
         // Replay keeps the exact sequence with duplicates: A = 1 queued A, B, C and B = 4 queued
         // A, B, C, B, C.
         Assert.Equal(new[] { "A", "B", "C", "A", "B", "C", "B", "C" }, Names(events));
      }

      [Fact]
      public void SuspendedEventsAreDroppedWithoutHandlerOrByClear()
      {
         var chain = new Chain();
         chain.SuspendPropertyChanged();
         chain.A = 1;
         // The handler is attached after the change but before resume, and still gets nothing from
         // the queue.
         var events = Record(chain);
         chain.ResumePropertyChanged();
         Assert.Empty(events);

         chain.SuspendPropertyChanged();
         chain.A = 2;
         // Clearing discards the queue but leaves the object suspended until
         // ResumePropertyChanged.
         chain.ClearPropertyChanged();
         Assert.True(chain.IsSuspendedPropertyChanged);
         chain.ResumePropertyChanged();
         Assert.Empty(events);

         chain.A = 3;
         Assert.Equal(new[] { "A", "B", "C" }, Names(events));
      }

      [Fact]
      public void SetValueRaisesOldAndNewValueThenPlainDependents()
      {
         var person = new Person();
         var events = Record(person);

         Assert.Null(person.First);
         person.First = "Ada";
         person.First = "Grace";

         Assert.Equal(new[] { "First", "Full", "First", "Full" }, Names(events));
         // Only the stored property gets the extended args with old and new values; the dependent
         // Full gets plain args.
         var second = Assert.IsType<PropertyChangedEventArgsEx>(events[2]);
         Assert.Equal("Ada", second.OldValue);
         Assert.Equal("Grace", second.NewValue);
         Assert.IsType<PropertyChangedEventArgs>(events[3]);
         Assert.Equal("Dr. Grace", person.Full);

         var stream = new MemoryStream();
         new BinaryFormatter().Serialize(stream, person);
         stream.Position = 0;
         var copy = (Person)new BinaryFormatter().Deserialize(stream);
         Assert.Equal("Grace", copy.First);
         var copied = Record(copy);
         // After a binary round trip the copy still raises and replays notifications through
         // suspend and resume.
         copy.SuspendPropertyChanged();
         copy.First = "Ada";
         copy.ResumePropertyChanged();
         Assert.Equal(new[] { "First", "Full" }, Names(copied));
      }

      [Fact]
      public void EqualValueRaisesNothing()
      {
         var person = new Person();
         person.First = "Ada";
         var events = Record(person);

         // A separate string instance with equal content counts as unchanged, and an unset int
         // reads as 0, so assigning 0 is no change either.
         person.First = new string("Ada".ToCharArray());
         Assert.Equal(0, person.Age);
         person.Age = 0;
         Assert.Empty(events);

         // IsValueEqual and CheckValueChanged give opposite answers for the same value.
         Assert.True(person.IsFirst("Ada"));
         Assert.False(person.ChangesFirst("Ada"));
         Assert.False(person.IsFirst("Grace"));
         Assert.True(person.ChangesFirst("Grace"));
      }

      [Fact]
      public void StoredValueOfAnotherTypeThrowsInvalidCast()
      {
         var person = new Person();
         person.AgeText = "forty";

         Assert.Throws<InvalidCastException>(() => person.Age);
      }

      [Fact]
      public void PrintCtrlTablesWriteTheDependents()
      {
         var chain = new Chain();
         TextWriter console = Console.Out;
         var output = new StringWriter();
         // Console output is process-wide, so the writer is restored in finally even when an
         // assertion fails.
         Console.SetOut(output);
         try
         {
            chain.PrintCtrlTable();
            // A lists both its direct dependent B and B's dependent C; line endings are normalized
            // so the comparison holds on any platform.
            Assert.Equal("A:\n  - B\n  - C\nB:\n  - C\n", output.ToString().Replace("\r\n", "\n"));

            output.GetStringBuilder().Clear();
            // The static form prints tables per type, each under a Type header with one more level
            // of indentation, and other types may appear too, so only containment is checked.
            INotifyPropertyChangedImpl.PrintCtrlTables();
            Assert.Contains("Type: " + typeof(Chain) + "\n  A:\n    - B\n    - C\n  B:\n    - C\n", output.ToString().Replace("\r\n", "\n"));
         }
         finally
         {
            Console.SetOut(console);
         }
      }
   }
}
