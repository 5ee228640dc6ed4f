/*
 * Twelve bool flags, one per achievement; as a struct, assignment copies them, so edits to a copy
 * stay local.
 */
namespace pkflightdll {
	public struct achievements {
		public bool beginner;
		public bool amateur;
		public bool experienced;
		public bool loverOfThrill;
		public bool madness;
		public bool iFallbutIRise;
		public bool pocketMoney;
		public bool prosperous;
		public bool forARainyDay;
		public bool perfection;
		public bool outsideTheLawsOfPhysics;
		public bool hereSoHigh;
	}
}
