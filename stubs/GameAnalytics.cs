// Stand-in for the parts of the GameAnalytics SDK that GA_User and GameState call. There is no server:
// the queue keeps each item in order, and nothing is sent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class GA {
	public static readonly GA_API API = new GA_API();

	public static void LogWarning(string message) { UnityEngine.Debug.LogWarning(message); }
}

public class GA_API {
	public readonly GA_Design Design = new GA_Design();
}

public class GA_Design {
	public void NewEvent(string eventName) {
		Hashtable fields = new Hashtable();
		fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventName);
		GA_Queue.AddItem(fields, GA_Submit.CategoryType.GA_Event, false);
	}
}

public static class GA_Submit {
	public enum CategoryType { GA_User, GA_Event }
}

public static class GA_ServerFieldTypes {
	public enum FieldType {
		EventID, Gender, Birth_year, Friend_Count, Ios_id, Android_id, Platform, Device, Os, OsVersion, Sdk,
		InstallPublisher, InstallSite, InstallCampaign, InstallAdgroup, InstallAd, InstallKeyword, FacebookID, AndroidAdID
	}

	/// <summary>
	/// Each field's name is its type's in lower snake case (OsVersion: os_version).
	/// </summary>
	public static readonly Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string>();

	static GA_ServerFieldTypes() {
		foreach (FieldType type in Enum.GetValues(typeof(FieldType)))
			Fields[type] = Regex.Replace(type.ToString(), "(?<=[a-z])(?=[A-Z])", "_").ToLowerInvariant();
	}
}

public static class GA_Queue {
	public class Item {
		public Hashtable fields;
		public GA_Submit.CategoryType category;
		public bool stack;
	}

	public static readonly List<Item> items = new List<Item>();

	public static void AddItem(Hashtable parameters, GA_Submit.CategoryType type, bool stack) {
		items.Add(new Item { fields = parameters, category = type, stack = stack });
		List<string> shown = new List<string>();
		foreach (DictionaryEntry e in parameters) shown.Add(e.Key + "=" + e.Value);
		shown.Sort();
		UnityEngine.Debug.Log("[GA] " + type + ": " + string.Join(", ", shown));
	}
}
