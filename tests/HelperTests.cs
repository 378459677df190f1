/*
 * Unit tests for the helper extensions and command classes: lazy conversion on each enumeration,
 * in-place merging of a list against a sorted key sequence, and how each command type passes its
 * parameter and answers CanExecute.
 */
using System.Collections.Generic;
using System.Linq;
using VocomViewModel.Wpf;
using Xunit;

namespace VocomViewModel.Tests
{
   public class HelperTests
   {
      class Item
      {
         public int Key;
         public string Text;
      }


      [Fact]
      public void ConvertEachConvertsOnEachEnumeration()
      {
         int calls = 0;
         IEnumerable<string> texts = new[] { 1, 2, 3 }.ConvertEach(i => { calls++; return "#" + i; });
         // ConvertEach is lazy, so nothing converts until the result is enumerated, and each
         // enumeration converts again; First after ToArray adds one more call, taking the count
         // from 3 to 4.
         Assert.Equal(0, calls);

         Assert.Equal(new[] { "#1", "#2", "#3" }, texts.ToArray());
         Assert.Equal(3, calls);
         Assert.Equal("#1", texts.First());
         Assert.Equal(4, calls);
      }

      [Fact]
      public void UpdateFromOddSortedListRemovesUpdatesAndInserts()
      {
         var one = new Item { Key = 1, Text = "old" };
         var four = new Item { Key = 4, Text = "old" };
         var targets = new List<Item> { one, new Item { Key = 2, Text = "old" }, four };

         // Keys 1 and 4 match existing items and are updated in place, item 2 matches no key and
         // is removed, and key 3 has no item, so one is created and inserted between them.
         targets.UpdateFromOddSortedList(new[] { 1, 3, 4 },
            (key, item) => key == item.Key,
            (key, item) => item.Text = "updated",
            key => new Item { Key = key, Text = "new" });

         Assert.Equal(new[] { 1, 3, 4 }, targets.Select(item => item.Key));
         Assert.Equal(new[] { "updated", "new", "updated" }, targets.Select(item => item.Text));
         Assert.Same(one, targets[0]);
         Assert.Same(four, targets[2]);
      }

      [Fact]
      public void DelegateAndSimpleCommandsRunTheirAction()
      {
         var received = new List<string>();
         var command = new DelegateCommand<string>(text => received.Add(text));
         Assert.True(command.CanExecute(null));
         command.Execute("go");
         // A parameter that is not a string reaches the action as null instead of throwing.
         command.Execute(42);
         Assert.Equal(new[] { "go", null }, received);

         int runs = 0;
         var simple = new SimpleCommand(() => runs++);
         Assert.True(simple.CanExecute(null));
         simple.Execute(null);
         Assert.Equal(1, runs);
      }

      [Fact]
      public void RelayCommandForwardsTheParameter()
      {
         object executed = null;
         var command = new RelayCommand(parameter => executed = parameter, parameter => parameter is int);
         Assert.True(command.CanExecute(5));
         Assert.False(command.CanExecute("5"));
         command.Execute(7);
         Assert.Equal(7, executed);

         // With no delegates, CanExecute reports false and Execute does nothing instead of
         // throwing.
         var empty = new RelayCommand(null, null);
         Assert.False(empty.CanExecute(5));
         empty.Execute(5);
      }
   }
}
