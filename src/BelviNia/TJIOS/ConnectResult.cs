/*
 * Defines two result codes, with success explicitly zero and failure one.
 */
namespace BelviNia.TJIOS
{
	public enum ConnectResult
	{
		SUCCESS = 0,
		
		FAIL = 1
	}
	
}
