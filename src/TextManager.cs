/*
 * Loads a localised string table and looks text up by key. The single instance is found or created
 * on first access through Instance, which then picks a language column and loads the table from a
 * StringTable.txt beside the application data when present, or from the bundled resource
 * otherwise. The table is a CSV whose first row names its columns; each later row maps a key to
 * the text in the chosen column. The object survives scene loads, and destroying it clears the
 * instance so the next access creates and loads a fresh one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TextManager : Base
{	
	private Hashtable m_textTable;
	
	public TextManager()
	{
	}
	
    private static TextManager m_instance = null;
    public static TextManager Instance
    {
        get 
        {
            if(m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(TextManager)) as TextManager;
                if(m_instance == null)
                { 
                    GameObject gameObject = new GameObject("TextManager");
                    m_instance = gameObject.AddComponent<TextManager>();
                }
				
				// load the table
				
				string langType = GetLanguageColumnHeader();
				
				// [external] look to see if there is a local file to load
				string filepath = Application.dataPath + System.IO.Path.DirectorySeparatorChar + "StringTable.txt";
				if(File.Exists(filepath))
				{
					m_instance.LoadLanguageFromPath(filepath, "Key", langType);
				}
				else
				{
					// [internal] default
					m_instance.LoadLanguageFromResource("Languages/StringTable","Key",langType);
				}
            }
            return m_instance;
        }
    }
	
	void OnApplicationQuit() 
	{
        m_instance = null;
    }
	
	public override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_textTable = null;
		m_instance = null;
	}
	
	public bool LoadLanguageFromResource(string filename, string keyColumnHeader, string languageColumnHeader)
	{
		TextAsset file = (TextAsset)Resources.Load(filename, typeof(TextAsset));
		if(file == null)
		{
			Debug.Log(filename + " file not found.");
			return false;
		}

		string text = file.text;
		
		ParseText(text, keyColumnHeader, languageColumnHeader);

		return true;
	}
	
	public bool LoadLanguageFromPath(string filename, string keyColumnHeader, string languageColumnHeader)
	{
		if(!File.Exists(filename))
		{
			Debug.Log(filename + " file not found.");
			return false;
		}

		string text = File.ReadAllText(filename);

		ParseText(text, keyColumnHeader, languageColumnHeader);

		return true;
	}
	
	private bool ParseText(string text, string keyColumnHeader, string languageColumnHeader)
	{
		if(m_textTable == null)
		{
			m_textTable = new Hashtable();
		}
		m_textTable.Clear();
		
		// parse this string table      	
		string csvKey, csvText;
		
		// When the headers are not found, column 0 holds keys and column 1 holds text.
		int keyIndex = 0;
		int textIndex = 1;
		// Stays false until the header row has been read, so only the first parsed row is treated
		// as headers.
		bool firstRun = false;

		List<string[]> strings = Utils.CsvReader.Parse(new StringReader(text), false);
		if(strings != null)
		{
			foreach(string[] currentStrings in strings)
			{
				if(!firstRun)
				{ 
					firstRun = true;	
					for(int headerIndex=0; headerIndex<currentStrings.Length; headerIndex++)
					{
						if(currentStrings[headerIndex].ToLower() == keyColumnHeader.ToLower())
						{
							keyIndex = headerIndex;
						}
						else if(currentStrings[headerIndex].ToLower() == languageColumnHeader.ToLower())
						{
							textIndex = headerIndex;
						}
					}
				}
				else if(currentStrings.Length > keyIndex && currentStrings.Length > textIndex)
				{
					// Rows too short to reach both columns are skipped, and so are rows with an
					// empty key or text.
					csvKey = currentStrings[keyIndex];
					csvText = currentStrings[textIndex];
			
					if(csvKey != null && 
						csvText != null && 
						csvKey != string.Empty && 
						csvText != string.Empty)
					{
						// Hashtable.Add throws on a key already present, so each key must appear
						// only once in the table.
						m_textTable.Add(csvKey,csvText);
					}
				}
			}
		}

		return true;
	}

	public string GetText(string key)
	{
		// Before any table is loaded the key itself is returned; after loading, an unknown key
		// gives an empty string.
		if(m_textTable == null)
		{
			return key;
		}
		
		// Line breaks written as CR LF are removed from the key before lookup.
		string key2 = key.Replace("\r\n", string.Empty);
		if(m_textTable.ContainsKey(key2))
		{
			return (string)m_textTable[key2];
		}
		
		Debug.Log("TextManager.GetKey() - Unknown string key [" + key + "]");
		return string.Empty;
	}
	
	private static string GetLanguageColumnHeader()
	{
		// [external] look to see if there is a local file to load
		string filepath = Application.dataPath + System.IO.Path.DirectorySeparatorChar + "locale.txt";
		
		if(File.Exists(filepath))
		{
			// The file content is used without surrounding white space, and must match a header as
			// written apart from case.
			string local = File.ReadAllText(filepath).Trim();
			return local;
		}

		// Without a locale file the system language picks the column, and any language not listed
		// falls back to English.
		SystemLanguage language = Application.systemLanguage;
		switch(language)
		{
			case SystemLanguage.English:
				return "English";
			
			case SystemLanguage.French:
				return "French";
			
			case SystemLanguage.German:
				return "German";
			
			case SystemLanguage.Spanish:
				return "Spanish";

			case SystemLanguage.Dutch:
				return "Dutch";
		}
		
		return "English";
	}
}
