/// <summary>
/// Plain data holder for one credit grant, with its product type, message, quantity and source,
/// read from and written to JSON.
/// </summary>
public class RemoteCredit
{
	public RemoteCredit(string productType, string message, int quantity, string source)
	{
		ProductType = productType;
		Message = message;
		Quantity = quantity;
		Source = source;
	}

	public string ProductType { get; set; }

	public string Message { get; set; }

	public int Quantity { get; set; }

	public string Source { get; set; }
}
