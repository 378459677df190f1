/*
 * Runs a person view model whose FullName depends on both names, prints every notification, makes
 * two changes while notifications are suspended, then prints the dependency table.
 */
using System;
using System.ComponentModel;

namespace VocomViewModel.Example
{
   /// <summary>
   /// Two stored properties and one computed property that both of them control.
   /// </summary>
   class PersonViewModel : INotifyPropertyChangedDictionaryImpl
   {
      public string FirstName
      {
         get { return GetValue<string>(); }
         set { SetValue(value); }
      }

      public string LastName
      {
         get { return GetValue<string>(); }
         set { SetValue(value); }
      }

      [ControlledBy("FirstName")]
      [ControlledBy("LastName")]
      public string FullName => FirstName + " " + LastName;
   }

   static class Program
   {
      static void Main(string[] args)
      {
         var person = new PersonViewModel();
         person.PropertyChanged += (sender, e) =>
         {
            // Stored names set through SetValue arrive as PropertyChangedEventArgsEx with old and
            // new values, while FullName, raised as a dependent, arrives as plain args.
            if (e is PropertyChangedEventArgsEx ex)
               Console.WriteLine($"{e.PropertyName}: '{ex.OldValue}' -> '{ex.NewValue}'");
            else
               Console.WriteLine(e.PropertyName);
         };

         person.FirstName = args.Length > 0 ? args[0] : "Ada";
         person.LastName = args.Length > 1 ? args[1] : "Lovelace";

         person.SuspendPropertyChanged();
         person.FirstName = "Grace";
         person.LastName = "Hopper";
         // This line prints before the queued Grace and Hopper notifications, which appear only on
         // resume.
         Console.WriteLine("Suspended: the queue is held");
         person.ResumePropertyChanged();

         person.PrintCtrlTable();
      }
   }
}
