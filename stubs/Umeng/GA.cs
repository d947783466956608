// Stands in for the Umeng analytics SDK's GA class: each call is kept in memory as one event line.
using System.Collections.Generic;

namespace Umeng {
	public static class GA {
		public enum BonusSource { 游戏奖励 = 1 }

		// "level 3", "buy 183001 1 200", "bonus 50 游戏奖励": what would have been sent, oldest first.
		public static readonly List<string> Events = new List<string>();

		public static void SetUserLevel(int level) {
			Events.Add("level " + level);
		}

		public static void Buy(string item, int amount, double price) {
			Events.Add("buy " + item + " " + amount + " " + price);
		}

		public static void Bonus(double coin, BonusSource source) {
			Events.Add("bonus " + coin + " " + source);
		}
	}
}
