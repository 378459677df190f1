namespace VocomViewModel.Wpf.Converter
{
   /// <summary>
   /// Common base of the value converters in this namespace.
   /// </summary>
   public abstract class Converter
   {
   }
}
