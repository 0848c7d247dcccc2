/*
 * Holds a fixed table of eight display resolutions as two index-aligned arrays of names and sizes.
 * getAllFromatedResolutions builds padded list labels through formatResolution, and the
 * getFormated lookups map such a label back to its row. Lookups that find nothing return an empty
 * string.
 */
using System;

namespace 窗体效果 {
	class Resolution {
		private string[] resolutionName = {
										  "XGA",
										  "WXGA",
										  "HalfHD",
										  "SXGA+",
										  "UVGA",
										  "WSXGA+",
										  "FullHD",
										  "WUXGA"
									  };
		/// <summary>
		/// Each size pairs with the name at the same index, so both arrays must keep equal length
		/// and order; the × sign is what the width and height lookups split on.
		/// </summary>
		private string[] resolutionArgs = {
										  "1024×768",
										  "1280×800",
										  "1280×720",
										  "1400×1050",
										  "1600×1200",
										  "1680×1050",
										  "1920×1080",
										  "1920×1200"
									  };

		public Resolution() {

		}

		public string getFormatedResolutionWidth(string reso) {
			for(int i = 0;i < resolutionName.Length;i++) {
				// Both parts must match because names nest: the label "WXGA 1280×800" contains
				// "XGA" but not "1024×768", so row 0 is skipped and row 1 wins.
				if(reso.Contains(resolutionName[i]) && reso.Contains(resolutionArgs[i])) {
					string[] resoArgs = resolutionArgs[i].Split('×');
					return resoArgs[0];
				}
			}
			return "";
		}

		public string getFormatedResolutionHeight(string reso) {
			for(int i = 0;i < resolutionName.Length;i++) {
				if(reso.Contains(resolutionName[i]) && reso.Contains(resolutionArgs[i])) {
					string[] resoArgs = resolutionArgs[i].Split('×');
					return resoArgs[1];
				}
			}
			return "";
		}

		public int getResolutionNumber() {
			return this.resolutionName.Length;
		}

		public string[] getAllFromatedResolutions() {
			string[] all = new string[this.resolutionName.Length];
			for(int i = 0;i < this.resolutionName.Length;i++) {
				all[i] = formatResolution(this.resolutionName[i],this.resolutionArgs[i]);
			}
			return all;
		}

		public string getResolutionName(string reso) {
			for(int i = 0;i < resolutionName.Length;i++) {
				// Needs an exact size string such as "1920×1080"; a padded label never matches.
				if(resolutionArgs[i] == reso) {
					return resolutionName[i];
				}
			}
			return "";
		}

		public string getResolutionArgs(string reso) {
			for(int i = 0;i < resolutionName.Length;i++) {
				if(resolutionName[i] == reso) {
					return resolutionArgs[i];
				}
			}
			return "";
		}

		public string formatResolution(string resoName,string resoArgs) {
			try {
				resoName = resoName.Replace("Plus","+");
				} catch(Exception) {

				}
			// Pads names to six characters so the sizes line up: "XGA" becomes "XGA   ", giving
			// "XGA    1024×768".
			while(resoName.Length < 6) {
				resoName += " ";
			}
			return resoName + ' ' + resoArgs;
		}

		public string getFormatedResolutionName(string reso) {
			for(int i = 0;i < resolutionName.Length;i++) {
				if(reso.Contains(resolutionName[i]) && reso.Contains(resolutionArgs[i])) {
					// Turns "SXGA+" into "SXGAPlus", which reverses the replacement in
					// formatResolution.
					if(resolutionName[i].Contains("+")) {
						return resolutionName[i].Replace("+","Plus");
					}
					return resolutionName[i];
				}
			}
			return "";
		}

		public string getFormatedResolutionArgs(string reso) {
			for(int i = 0;i < resolutionName.Length;i++) {
				if(reso.Contains(resolutionName[i]) && reso.Contains(resolutionArgs[i])) {
					return resolutionArgs[i];
				}
			}
			return "";
		}
	}
}
