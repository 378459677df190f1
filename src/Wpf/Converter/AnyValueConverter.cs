/*
 * Base for converters used in both single and multi bindings. Subclasses must implement both
 * Convert forms, while ConvertBack throws NotSupportedException unless overridden, so bindings are
 * one-way by default.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VocomViewModel.Wpf.Converter
{
   public abstract class AnyValueConverter : Converter, IValueConverter, IMultiValueConverter
   {
      public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

      public abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

      public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }

      public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }
   }
}
