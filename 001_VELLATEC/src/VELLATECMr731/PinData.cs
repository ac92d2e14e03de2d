/*
 * Holds a pin's name and option string; blocks treat "direct" as not inverted.
 */
namespace VELLATEC.VELLATECMr731
{
	class PinData
	{
		public string _name;
		public string _option;

		public PinData(string name, string dir)
		{
			_name = name;
			_option = dir;
		}
	}
}
