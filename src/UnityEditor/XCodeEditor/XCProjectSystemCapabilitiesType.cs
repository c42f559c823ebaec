/*
 * Enumerates three Xcode project capabilities, numbered from zero in declaration order.
 */
namespace UnityEditor.XCodeEditor
{
	public enum XCProjectSystemCapabilitiesType
	{	
		XCProjectSystemCapabilitiesTypeApplePay,
		XCProjectSystemCapabilitiesTypeApplePush,
		XCProjectSystemCapabilitiesTypeAppleiCloud,
	}
}
