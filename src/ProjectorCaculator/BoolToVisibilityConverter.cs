/*
 * Maps a bound boolean onto WPF visibility so that a checkbox state can show or hide an element.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace 窗体效果 {
	///<summary>
	///Converts boolean values into visibility values
	///for properties that require it.
	///</summary>
	public class BoolToVisibilityConverter: IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			// False gives Hidden rather than Collapsed, so the element keeps its layout space; a
			// null or non-boolean value makes the cast throw.
			return ((bool) value) ? Visibility.Visible : Visibility.Hidden;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
