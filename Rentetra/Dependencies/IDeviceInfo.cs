/*
 * Declares read-only device identity queries for id, name, brand, model and manufacturer.
 */
namespace Rentetra.Dependencies
{
	public interface IDeviceInfo
	{
		string GetDeviceId();

		string GetDeviceName();

		string GetBrand();

		string GetModel();

		string GetManufacturer();
	}
}
