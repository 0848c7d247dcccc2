/*
 * Base class of the program's three windows (Window1, ProjectorWindow, LensWindow). They use only
 * Window's own members, so it adds nothing and leaves Title as each window's XAML sets it.
 */
using System.Windows;

namespace 窗体效果 {
	public class HeaderedWindow: Window {
	}
}
