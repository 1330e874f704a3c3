/*
 * Declares DSettingsScope, a class with only an empty parameterless constructor.
 */
namespace Welvirix.Instrument
{
		class DSettingsScope
		{
			public DSettingsScope()
			{

			}
		}
}
