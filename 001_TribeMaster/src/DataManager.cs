/*
 * Stores the game's save slots as encrypted strings, writing each one both to PlayerPrefs and to a
 * text file under the save path. Each slot has one nested handler, which builds the storage key,
 * encrypts on save and decrypts on load, reading PlayerPrefs first and the file only as a
 * fallback. Indexed handlers append the manager's current identifier to their key. The Game
 * methods route to the Story, Culture or Endless slot according to the current game mode, while
 * every other Load and Save pair targets one fixed slot.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography; 

public class DataManager
{
	/// <summary>
	/// The UTF-8 bytes of this string become the cipher key, so their count must be a key size
	/// Rijndael accepts (16, 24 or 32 bytes), or setting the key throws.
	/// </summary>
	private const string CRYPT_KEY = "REPLACE_WITH_YOUR_32_BYTE_KEY___";

	private class DataHandler
	{
		/// <summary>
		/// When set, keys are the base key followed by an index; when clear, every index argument
		/// is ignored.
		/// </summary>
		private bool _index_flag;
		private string _data_key, _data_path;
		private DataManager _manager;
		public DataHandler (bool index_flag, string data_key, string data_path, DataManager manager)
		{
			_manager = manager;
			_data_key = data_key;
			_data_path = data_path;
			_index_flag = index_flag;
		}

		/// <summary>
		/// The parameterless overloads choose the index: the manager's current identifier for
		/// indexed slots, or 0 otherwise, where the 0 has no effect.
		/// </summary>
		public bool Check()
		{
			if (_index_flag) {
				return Check(_manager._data_ident);
			}
			return Check(0);
		}

		public bool Check(int index)
		{
			string data_key;
			if (_index_flag) {
				// For base key "Eldtl" and index 2 this yields "Eldtl2"; with the identifier still
				// at its initial -1 it yields "Eldtl-1".
				data_key = _data_key + index;
			} else {
				data_key = _data_key;
			}
			// Only PlayerPrefs is checked, so a slot that survives only as its text file reports
			// false here even though Load would still find it.
			return PlayerPrefs.HasKey(data_key);
		}

		public void Delete()
		{
			if (_index_flag) {
				Delete(_manager._data_ident);
			} else {
				Delete(0);
			}
		}

		public void Delete(int index)
		{
			string data_key;
			if (_index_flag) {
				data_key = _data_key + index;
			} else {
				data_key = _data_key;
			}
			// Both copies are removed; File.Delete does not throw when the file is already gone.
			PlayerPrefs.DeleteKey (data_key);
			PlayerPrefs.Save (); // 将内存的值写入磁盘，也可以不调用(在程序退出的时候会调用这个方法)
			System.IO.File.Delete (_data_path + data_key + ".txt");
		}

		public string Load()
		{
			if (_index_flag) {
				return Load(_manager._data_ident);
			}
			return Load(0);
		}

		public string Load(int index)
		{
			string data_key;
			if (_index_flag) {
				data_key = _data_key + index;
			} else {
				data_key = _data_key;
			}
			// PlayerPrefs takes precedence and the file is read only when the key is absent; if
			// neither exists, null is returned without decrypting.
			string data = null;
			if (PlayerPrefs.HasKey (data_key)) {
				data = PlayerPrefs.GetString (data_key);
			} else {
				// The path is plain concatenation, so the save path must already end with a
				// directory separator.
				string path = _data_path + data_key + ".txt";
				if (File.Exists (path)) {
					StreamReader sr = File.OpenText (path);
					data = sr.ReadToEnd ();
					sr.Close ();
				}
			}
			if (data == null) {
				return null;
			}
			// Data that isn't valid Base64, or that doesn't decrypt under this key, makes Load
			// throw rather than return null.
			data = RijndaelDecrypt (data, CRYPT_KEY);
			return data;
		}

		public void Save(string data)
		{
			if (_index_flag) {
				Save(_manager._data_ident, data);
			} else {
				Save(0, data);
			}
		}

		public void Save(int index, string data)
		{
			string data_key;
			if (_index_flag) {
				data_key = _data_key + index;
			} else {
				data_key = _data_key;
			}
			// The same Base64 ciphertext goes to both stores, so either copy alone is enough for
			// Load.
			data = RijndaelEncrypt (data, CRYPT_KEY);
			PlayerPrefs.SetString (data_key, data);
			PlayerPrefs.Save (); // 将内存的值写入磁盘，也可以不调用(在程序退出的时候会调用这个方法)
			string path = _data_path + data_key + ".txt";
			StreamWriter sw = File.CreateText (path);
			sw.Write (data);
			sw.Flush ();
			sw.Close ();
			sw.Dispose ();
		}

		/// <summary>
		/// Encrypts the UTF-8 bytes with PKCS7 padding to whole 16-byte blocks (20 bytes become 32)
		/// and returns Base64 text that fits both a PlayerPrefs string and a text file.
		/// </summary>
		private string RijndaelEncrypt (string data, string key)
		{
			byte[] keyArray = UTF8Encoding.UTF8.GetBytes (key); 
			byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes (data); 
			RijndaelManaged rDel = new RijndaelManaged ();
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB;
			rDel.Padding = PaddingMode.PKCS7;
			ICryptoTransform cTransform = rDel.CreateEncryptor (); 
			byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length); 
		    return Convert.ToBase64String (resultArray, 0, resultArray.Length);
		}

		/// <summary>
		/// The inverse of RijndaelEncrypt: Base64-decode, decrypt with the same key, mode and
		/// padding, then read the bytes as UTF-8.
		/// </summary>
		private string RijndaelDecrypt (string data, string key)
		{
			byte[] keyArray = UTF8Encoding.UTF8.GetBytes (key); 
			byte[] toEncryptArray = System.Convert.FromBase64String(data);
			RijndaelManaged rDel = new RijndaelManaged ();
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB;
			rDel.Padding = PaddingMode.PKCS7;
			ICryptoTransform cTransform = rDel.CreateDecryptor ();
			byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length); 
			return UTF8Encoding.UTF8.GetString (resultArray);
		}
	}
	private int _data_ident = -1;
	private DataManager.DataHandler _born_handler;
	private DataManager.DataHandler _story_handler;
	private DataManager.DataHandler _cture_handler;
	private DataManager.DataHandler _elsmp_handler;
	private DataManager.DataHandler _eldtl_handler;
	private DataManager.DataHandler _achiev_handler;
	private DataManager.DataHandler _legend_handler;
	private DataManager.DataHandler _onfile_handler;

	/// <summary>
	/// All slots share the save directory from StorageTool; only the Elsmp and Eldtl handlers are
	/// indexed.
	/// </summary>
	public DataManager ()
	{
		string save_path = StorageTool.SavePath ();
		_born_handler = new DataManager.DataHandler(false, "Born", save_path, this);
		_story_handler = new DataManager.DataHandler(false, "Story", save_path, this);
		_cture_handler = new DataManager.DataHandler(false, "Cture", save_path, this);
		_elsmp_handler = new DataManager.DataHandler(true, "Elsmp", save_path, this);
		_eldtl_handler = new DataManager.DataHandler(true, "Eldtl", save_path, this);
		_achiev_handler = new DataManager.DataHandler(false, "Achiev", save_path, this);
		_legend_handler = new DataManager.DataHandler(false, "Legend", save_path, this);
		_onfile_handler = new DataManager.DataHandler(false, "Onfile", save_path, this);
	}
  
	/// <summary>
	/// A mode other than Story, Culture or Endless has no slot here: Check returns false, Load
	/// returns null, and Save and Delete do nothing.
	/// </summary>
	public bool CheckGame()
	{
		switch (GameControl.Instance.GameMode) {
		case GameMode.Story: 
			return _story_handler.Check();
		case GameMode.Culture:
			return _cture_handler.Check();
		case GameMode.Endless:
			return _eldtl_handler.Check();
		}
		return false;
	}

	public void DeleteGame()
	{
		switch (GameControl.Instance.GameMode) {
		case GameMode.Story: 
			_story_handler.Delete();
			break;
		case GameMode.Culture:
			_cture_handler.Delete();
			break;
		case GameMode.Endless:
			_eldtl_handler.Delete();
			break;
		}
	}

	public string LoadGame()
	{
		switch (GameControl.Instance.GameMode) {
		case GameMode.Story: 
			return _story_handler.Load();
		case GameMode.Culture:
			return _cture_handler.Load();
		case GameMode.Endless:
			return _eldtl_handler.Load();
		}
		return null;
	}

	public void SaveGame(string data)
	{
		switch (GameControl.Instance.GameMode) {
		case GameMode.Story:
			_story_handler.Save(data);
			break;
		case GameMode.Culture:
			_cture_handler.Save(data);
			break;
		case GameMode.Endless:
			_eldtl_handler.Save(data);
			break;
		}
	}

	/// <summary>
	/// These pairs ignore the game mode and always read or write a single non-indexed slot.
	/// </summary>
	public string LoadBorn()
	{
		return _born_handler.Load ();
	}
	
	public void SaveBorn(string data)
	{
		_born_handler.Save(data);
	}

	public string LoadAchiev()
	{
		return _achiev_handler.Load ();
	}
	
	public void SaveAchiev(string data)
	{
		_achiev_handler.Save(data);
	}

	public string LoadLegend()
	{
		return _legend_handler.Load ();
	}
	
	public void SaveLegend(string data)
	{
		_legend_handler.Save(data);
	}

	public string LoadOnfile()
	{
		return _onfile_handler.Load ();
	}
	
	public void SaveOnfile(string data)
	{
		_onfile_handler.Save(data);
	}
}
