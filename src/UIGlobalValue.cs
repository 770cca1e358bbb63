using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

// The game's session values and its save (GameData.xml: root/gamedata/string nodes with a key)
public static class UIGlobalValue
{
	public const string FILE_NAME = "GameData.xml";
	public const string NODE_PATH = "root/gamedata/string";
	public const int UNLOCK_FRUITS = 20;//fruits of a level that open the next one

	public static int m_heartNum;
	public static int m_dieTime;
	public static int m_currentLevel = 1;
	public static int m_currentStage = 1;
	public static int m_clearNumber;
	public static int m_playTime;
	public static string m_dateTime;
	public static bool m_newRecord;

	//cleared stages + 1 (UI_System.Start loads it), saved when set
	public static int ClearNumber
	{
		get
		{
			return m_clearNumber;
		}
		set
		{
			m_clearNumber = value;
			SetValue("clearStageNumber", value.ToString());
		}
	}

	public static string GetHeartNum()
	{
		return GetValue("heartNum");
	}

	public static void SetHeartNum()
	{
		SetValue("heartNum", m_heartNum.ToString());
	}

	public static string GetDieTime()
	{
		return GetValue("dieTime");
	}

	public static void SetDieTime()
	{
		SetValue("dieTime", m_dieTime.ToString());
	}

	public static string GetDateTime()
	{
		return GetValue("dateTime");
	}

	public static int GetPlayTime()
	{
		return int.Parse(GetValue("playTime"));
	}

	//the time of leaving and the heart clock's seconds then
	public static void SetDateTime()
	{
		SetValue("dateTime", m_dateTime, "playTime", m_playTime.ToString());
	}

	public static int GetCurrentFruit(int _stage)
	{
		return Fruit(LoadXml(FILE_NAME), _stage);
	}

	private static int Fruit(XmlDocument _doc, int _stage)
	{
		string _value = GetValueFromNodeByKey(_doc, NODE_PATH, "fruit" + _stage);
		return _value == null ? 0 : int.Parse(_value);
	}

	//keeps the best
	public static void SetStageFruit(int _stage, int _num)
	{
		if(_num > GetCurrentFruit(_stage))
			SetValue("fruit" + _stage, _num.ToString());
	}

	public static int GetLevelFruitsNumber(int _level)
	{
		XmlDocument _doc = LoadXml(FILE_NAME);
		int _sum = 0;
		for(int i = 1; i <= 10; i++)
		{
			_sum += Fruit(_doc, (_level - 1) * 10 + i);
		}
		return _sum;
	}

	public static bool IsUnlockNextLevel(int _level)
	{
		return GetLevelFruitsNumber(_level) >= UNLOCK_FRUITS;
	}

	//best clear as "seconds,fruits": more fruits, or as many in fewer seconds; a first clear beats the empty record
	public static void SetStageHighScore(int _stage, int _seconds, int _fruits)
	{
		string _key = "record" + _stage;
		string _old = GetValue(_key);
		m_newRecord = _old == null;
		if(_old != null)
		{
			string[] _parts = _old.Split(',');
			int _oldSeconds = int.Parse(_parts[0]);
			int _oldFruits = int.Parse(_parts[1]);
			m_newRecord = _fruits > _oldFruits || (_fruits == _oldFruits && _seconds < _oldSeconds);
		}
		if(m_newRecord)
			SetValue(_key, _seconds + "," + _fruits);
	}

	//one-time flags ("true" until set) and the last bonus date
	public static string GetOnlyone(string _key)
	{
		return GetValue("once_" + _key) ?? "true";
	}

	public static void SetOnlyone(string _key, string _value)
	{
		SetValue("once_" + _key, _value);
	}

	//first-time guide tips
	public static string GetGameFirst(int _n)
	{
		return GetValue("first" + _n) ?? "true";
	}

	public static void SetGameFirst(int _n)
	{
		SetValue("first" + _n, "false");
	}

	//_count different numbers of 0.._max-1 in random order
	public static List<int> RandByNumber(int _max, int _count)
	{
		List<int> _pool = new List<int>();
		for(int i = 0; i < _max; i++)
		{
			_pool.Add(i);
		}
		List<int> _list = new List<int>();
		for(int i = 0; i < _count; i++)
		{
			int _index = Random.Range(0, _pool.Count);
			_list.Add(_pool[_index]);
			_pool.RemoveAt(_index);
		}
		return _list;
	}

	//the saved file, else the shipped default
	public static XmlDocument LoadXml(string _fileName)
	{
		XmlDocument _doc = new XmlDocument();
		string _path = Path.Combine(Application.persistentDataPath, _fileName);
		if(File.Exists(_path))
		{
			_doc.Load(_path);
		}
		else
		{
			TextAsset _text = Resources.Load(Path.GetFileNameWithoutExtension(_fileName)) as TextAsset;
			_doc.LoadXml(_text.text);
		}
		return _doc;
	}

	//null when no node has that key
	public static string GetValueFromNodeByKey(XmlDocument _doc, string _path, string _key)
	{
		XmlNode _node = Node(_doc, _path, _key);
		return _node == null ? null : _node.InnerText;
	}

	private static XmlNode Node(XmlDocument _doc, string _path, string _key)
	{
		return _doc.SelectSingleNode(_path + "[@key='" + _key + "']");
	}

	private static string GetValue(string _key)
	{
		return GetValueFromNodeByKey(LoadXml(FILE_NAME), NODE_PATH, _key);
	}

	//writes key, value, key, value, ... (a new node for a new key) to the saved file
	private static void SetValue(params string[] _pairs)
	{
		XmlDocument _doc = LoadXml(FILE_NAME);
		for(int i = 0; i < _pairs.Length; i += 2)
		{
			XmlNode _node = Node(_doc, NODE_PATH, _pairs[i]);
			if(_node == null)
			{
				XmlElement _new = _doc.CreateElement("string");
				_new.SetAttribute("key", _pairs[i]);
				_node = _doc.SelectSingleNode("root/gamedata").AppendChild(_new);
			}
			_node.InnerText = _pairs[i + 1];
		}
		_doc.Save(Path.Combine(Application.persistentDataPath, FILE_NAME));
	}
}
