/*
 * Holds one add-in's product name, friendly name and Office application registry key, fixed at
 * construction and read by the resiliency registry code.
 */
namespace Draritix.Producer.Windows.Forms
{
    public sealed class DraritixOfficeAddIn
	{
		private readonly string _product;
		private readonly string _friendlyName;
		private readonly string _officeAppRegistryKey;

		/// <summary>
		/// Stores the three values as given, without checks.
		/// </summary>
		public DraritixOfficeAddIn(string product, string friendlyName, string officeAppRegistryKey)
		{
			_product = product;
			_friendlyName = friendlyName;
			_officeAppRegistryKey = officeAppRegistryKey;
		}

		public string Product
		{
			get { return _product; }
		}

		public string FriendlyName
		{
			get { return _friendlyName; }
		}

		public string OfficeAppRegistryKey
		{
			get { return _officeAppRegistryKey; }
		}

	}
}
