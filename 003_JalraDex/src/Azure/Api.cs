namespace Azure
{
	/// <summary>
	/// Authentication modes for API requests.
	/// </summary>
	public enum AuthMethod {
		SharedKey,
		SAS,
		None
	}

	public enum ApiType {
		BlobStorage
	}
}
