namespace Api.Common.Sdk
{
	/// <summary>
	/// Marks a model returned by a GraphQL query.
	/// </summary>
	public interface IGraphQLItem
	{
	}
}
