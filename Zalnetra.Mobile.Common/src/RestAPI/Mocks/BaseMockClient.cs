/*
 * Base for mock REST clients: static switches that every subclass and test share, plus a helper
 * that turns a JSON string into an entity through Newtonsoft.Json.
 */
using Newtonsoft.Json;


namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
	public abstract class BaseMockClient
	{
		/// <summary>
		/// Static, so a value set here applies to every mock client.
		/// </summary>
		public static int FakeUserIdForUITest { get; set; }

		public static bool HasTwoOrMoreCustomers { get; set; } = true;
		public static bool HasTwoOrMoreProducts { get; set; } = true;

        public static bool HasAccessZalnetraClaim { get; set; } = true;

		public BaseMockClient()
		{

		}

		protected TEntity Deserialize<TEntity>(string content)
		{
            return JsonConvert.DeserializeObject<TEntity>(content);
		}

    }
}
