/*
 * Runs Resolution as the windows use it: the main window's resolution list, the projector
 * catalogue's resolution check boxes and the names it stores them under in the XML.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace 窗体效果 {
	public class ResolutionTests {
		private readonly Resolution reso = new Resolution();

		[Fact]
		public void MainWindowListLabelsMapBackToTheirOwnSize() {
			string[] all = reso.getAllFromatedResolutions();
			Assert.Equal(8, all.Length);
			Assert.Equal("XGA    1024×768", all[0]);
			string[] sizes = { "1024×768", "1280×800", "1280×720", "1400×1050", "1600×1200", "1680×1050", "1920×1080", "1920×1200" };
			// WXGA and WSXGA+ hold the names XGA and SXGA+, so each must still find its own row.
			for(int i = 0;i < all.Length;i++) {
				Assert.Equal(sizes[i], reso.getFormatedResolutionWidth(all[i]) + "×" + reso.getFormatedResolutionHeight(all[i]));
			}
		}

		[Fact]
		public void CatalogueStoresPlusNamesThatTheMainWindowRebuilds() {
			string label = reso.getAllFromatedResolutions()[3];
			Assert.Equal("SXGAPlus", reso.getFormatedResolutionName(label));
			Assert.Equal("1400×1050", reso.getFormatedResolutionArgs(label));
			string rebuilt = reso.formatResolution("SXGAPlus", "1400×1050");
			Assert.Equal("1400", reso.getFormatedResolutionWidth(rebuilt));
			Assert.Equal("1050", reso.getFormatedResolutionHeight(rebuilt));
		}

		[Fact]
		public void LabelMatchingNoRowGivesEmpty() {
			string label = reso.formatResolution("QXGA", "2048×1536");
			Assert.Equal("", reso.getFormatedResolutionWidth(label));
			Assert.Equal("", reso.getFormatedResolutionHeight(label));
			Assert.Equal("", reso.getFormatedResolutionName(label));
			Assert.Equal("", reso.getFormatedResolutionArgs(label));
		}

		[Fact]
		public void ProjectorCheckBoxesCarryTheirRowsLabel() {
			XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
			string[] contents = XDocument.Load("ProjectorWindow.xaml").Descendants(ns + "CheckBox")
				.Select(box => (string) box.Attribute("Content")).ToArray();
			Assert.Equal(reso.getAllFromatedResolutions(), contents);
			// Adding stores each checked box under its name and size; the main window rebuilds
			// the same label from them.
			foreach(string content in contents) {
				Assert.Equal(content, reso.formatResolution(reso.getFormatedResolutionName(content), reso.getFormatedResolutionArgs(content)));
			}
		}
	}
}
