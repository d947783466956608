// Stands in for the Umeng analytics SDK's GA class: takes the calls; nothing is sent from this machine.

namespace Umeng {
	public static class GA {
		public enum BonusSource { 游戏奖励 = 1 }

		public static void SetUserLevel(int level) {
		}

		public static void Buy(string item, int amount, double price) {
		}

		public static void Bonus(double coin, BonusSource source) {
		}
	}
}
