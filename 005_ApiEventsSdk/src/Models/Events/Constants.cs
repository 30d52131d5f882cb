/*
 * Application name strings; they are static readonly, so other assemblies read them at runtime
 * rather than inlining copies.
 */
namespace Api.Events.Sdk.Models.Events
{
	public static class Constants
	{
		public static readonly string MisadexApplicationName = "MISADEX";
		public static readonly string Co2ApplicationName = "CO2";
		public static readonly string UserApplicationName = "User";
		public static readonly string PaymentApplicationName = "Payment";
	}
}
