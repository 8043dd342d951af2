namespace ZPStudio
{
	/// <summary>
	/// Lazy single instance of T, shared by every caller whether it writes X.Instance or
	/// TSingleton&lt;X&gt;.Instance.
	/// </summary>
	public class TSingleton<T> where T : class, new()
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new T();
				}
				return instance;
			}
		}
	}
}
