/*
 * Lists three token kinds: Access, Refresh and ImpersonateAccess.
 */
namespace Api.Authentication.Sdk
{
	public enum TokenType
	{
		Access,

		Refresh,

		ImpersonateAccess
	}
}
