/*
 * Holds shared constants: the title, web addresses for the community page, news feed and
 * soundtrack, hex text and team colors, and the 960 x 640 layout size that screens center on.
 */
using UnityEngine;

namespace ELNEVEX{
	public class Config {
		public const string gameName = "Super Ultra Drunk Fighting Arcade Simulator QWOP Edition XXX Plus Beta (unstable)";
		
		public const string URL_community = "http://www.games-host.example/community";
		public const string URL_news  = "http://www.games-host.example/static/DrunkFight.xml";
		public const string URL_soundtrack = "http://music-host.example/jam/jam_soundtrack.zip";
		
		public const string color_orangeText = "#d57801";
		public const string color_red_team = "#cc3431";
		public const string color_blue_team = "#2663a4";
		
		public const int minScreenWidth = 960;
		public const int minScreenHeight = 640;
		
	}
}
