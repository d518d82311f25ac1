/// <summary>
/// Two-way option for whether a listener is required; DONT_REQUIRE_LISTENER is 0 and therefore the
/// default.
/// </summary>
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}
