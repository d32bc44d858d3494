using System;

sealed class NameValuePair {

	private string name;
	private ConnectionSettings value;
	private string text;

	/// <summary>
	/// Sets the name.
	/// </summary>
	/// <value>The name.</value>
	public string Name {
		set {
			this.name = value;
			// Clearing the cached text on each change keeps it from going stale after the name or
			// value is replaced.
			this.text = null;
		}
	}

	/// <summary>
	/// Gets or sets the value.
	/// </summary>
	/// <value>The value settings.</value>
	public ConnectionSettings Value {
		get { return this.value; }
		set {
			this.value = value;
			this.text = null;
		}
	}

	internal NameValuePair() {
	}

	/// <summary>
	/// Parses the specified pair.
	/// </summary>
	/// <param name="text">The pair string. i.e. 'name,value'.</param>
	/// <returns>NameValuePair instance.</returns>
	public static NameValuePair Parse(string text) {
		if (text == null) {
			throw new ArgumentNullException(nameof(text));
		}
		if (text.Length == 0) {
			throw new ArgumentException("Key Pair must not be empty!");
		}

		NameValuePair pair = new NameValuePair();
		// Only the first comma splits the text; any later commas stay in the value, so "a,b,c"
		// gives name "a" and value "b,c".
		int index = text.IndexOf(',');
		if (index == -1) {
			throw new ArgumentException("Missing exponent seperator!");
		}

		// The name is trimmed but the value text is passed as-is, so surrounding spaces reach
		// ConnectionSettings.Parse.
		pair.Name = text.Substring(0, index).Trim();
		pair.Value = ConnectionSettings.Parse(text.Substring(index + 1));

		return pair;
	}

}
