/*
 * Names four menu items, numbered zero through three in order.
 */
namespace CheckInEveryDay
{
	public enum MenuItemsEnumeration
	{
		Venues,
		Checkins,
		Schedule,
		Settings
	}
}
