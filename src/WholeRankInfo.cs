/*
 * Keeps ranking test records, grouped by type, in a singleton created on first use.
 * TestSingleRankInfo is a flat record whose ReSetInfo overloads overwrite every field and return
 * the same instance for chaining. GetRankData clears the dictionary and reloads it from a
 * compressed JSON file. SaveRankData flattens all groups and writes them out as plain and
 * compressed JSON. Records enter the groups through AddSingleData.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class TestSingleRankInfo : ScrollDataBase
{
	public byte sriType;	//ERankType
	public string sriNick;
	public string sriHead;
	public byte sriLevel;
	public byte sriRank;
	public int sriWIntegral;
	public int sriSIntegral;
	public int sriDistance;
	public int sriItemID;
	public int sriItemNum;

	private void InitInfo()
	{
		this.sriType = 0;
		this.sriNick = string.Empty;
		this.sriHead = string.Empty;
		this.sriLevel = 0;
		this.sriRank = 0;
		this.sriWIntegral = 0;
		this.sriSIntegral = 0;
		this.sriDistance = 0;
		this.sriItemID = 0;
		this.sriItemNum = 0;
	}
	public TestSingleRankInfo ReSetInfo(byte vType, string vNick, string vHead, byte vLevel, byte vRank, int vWIntegral, int vSIntegral, int vDistance, int vItemID, int vItemNum)
	{
		this.InitInfo();

		this.sriType = vType;
		this.sriNick = vNick;
		this.sriHead = vHead;
		this.sriLevel = vLevel;
		this.sriRank = vRank;
		this.sriWIntegral = vWIntegral;
		this.sriSIntegral = vSIntegral;
		this.sriDistance = vDistance;
		this.sriItemID = vItemID;
		this.sriItemNum = vItemNum;

		return this;
	}

	/// <summary>
	/// Copies vInfo's fields into this instance rather than returning vInfo; a null source returns
	/// null and leaves this instance unchanged.
	/// </summary>
	public TestSingleRankInfo ReSetInfo(TestSingleRankInfo vInfo)
	{
		if(vInfo == null)
		{
			return null;
		}

		return ReSetInfo(vInfo.sriType, vInfo.sriNick, vInfo.sriHead, vInfo.sriLevel, vInfo.sriRank, vInfo.sriWIntegral, vInfo.sriSIntegral, vInfo.sriDistance, vInfo.sriItemID, vInfo.sriItemNum);
	}
}

public class WholeRankInfo
{
	private const string FILEPAHT_INIT = "D:/RankFile_Init.txt";
	private const string FILEPATH_SAVE = "D:/RankFile_Save.txt";

	private static WholeRankInfo _instance;

	/// <summary>
	/// Keyed by sriType; each list holds that type's records in insertion order.
	/// </summary>
	public Dictionary<byte, List<TestSingleRankInfo>> mRankDicInfo = new Dictionary<byte, List<TestSingleRankInfo>>();

	private WholeRankInfo ()
	{
	}

	/// <summary>
	/// Creates the instance on the first call and returns the same one afterwards.
	/// </summary>
	public static WholeRankInfo SingleTon()
	{
		if(null == _instance)
		{
			_instance = new WholeRankInfo();
		}

		return _instance;
	}

	private void AddSingleData(TestSingleRankInfo vInfo)
	{
		if(null == vInfo)
		{
			return;
		}

		if(null == mRankDicInfo)
		{
			mRankDicInfo = new Dictionary<byte, List<TestSingleRankInfo>>();
		}

		// The first record of a type creates its list; later records are appended unless Contains
		// already finds them.
		if(!mRankDicInfo.ContainsKey(vInfo.sriType))
		{
			List<TestSingleRankInfo> aTypeList = new List<TestSingleRankInfo>();
			aTypeList.Add(vInfo);
			mRankDicInfo.Add(vInfo.sriType, aTypeList);
			return;
		}

		if(mRankDicInfo[vInfo.sriType].Contains(vInfo))
		{
			return;
		}
		
		mRankDicInfo[vInfo.sriType].Add(vInfo);
	}

	private List<TestSingleRankInfo> GetLocalData()
	{
		List<TestSingleRankInfo> vData = new List<TestSingleRankInfo>();

		string aFileContent = Util.ReadFromFile(FILEPATH_SAVE);
		// Reads the save file, decompresses it with Util.Decompress and parses the JSON list;
		// GetRankData handles a null result.
		vData =  JsonMapper.ToObject<List<TestSingleRankInfo>>(Util.Decompress(aFileContent));

		return vData;
	}

	//	test data
	private List<TestSingleRankInfo> GetServerData(object vObj)
	{
		List<TestSingleRankInfo> vData = new List<TestSingleRankInfo>();

		// Generates 3 types × 30 entries = 90 records whose numeric fields all equal i. For
		// example, t=2 and i=5 give the nick Nick_5-2 with level, rank and scores of 5. Each
		// record is also added to the dictionary.
		for(byte t = 0; t < 3; t++)
		{
			for(byte i = 1; i < 31; i++)
			{
				vData.Add(new TestSingleRankInfo().ReSetInfo(t, string.Format("Nick_{0}-{1}", i, t), string.Format("Head_{0}-{1}", i, t), i, i, i, i, i, i, i));
				this.AddSingleData(vData[vData.Count - 1]);
			}
		}
		return vData;
	}

	public void GetRankData(object vObj)
	{
		if(null == mRankDicInfo)
		{
			mRankDicInfo = new Dictionary<byte, List<TestSingleRankInfo>>();
		}
		// Cleared before reading, so a null or empty result leaves no groups.
		mRankDicInfo.Clear();

		List<TestSingleRankInfo> vData = new List<TestSingleRankInfo>();

		//	loc
		vData = GetLocalData();
		if(null == vData)
		{
			return;
		}

		if(vData.Count <= 0)
		{
			return;
		}

		foreach(TestSingleRankInfo aInfo in vData)
		{
			this.AddSingleData(aInfo);
		}
	}

	public void SaveRankData()
	{
		if(null == mRankDicInfo)
		{
			mRankDicInfo = new Dictionary<byte, List<TestSingleRankInfo>>();
		}

		List<TestSingleRankInfo> vData = new List<TestSingleRankInfo>();

		// Groups are flattened in dictionary order. The plain JSON goes to FILEPAHT_INIT and the
		// compressed copy to FILEPATH_SAVE, which is the file GetLocalData reads.
		foreach(KeyValuePair<byte, List<TestSingleRankInfo>> aPair in mRankDicInfo)
		{
			vData.AddRange(aPair.Value);
		}

		string aJsonString = JsonMapper.ToJson(vData);
		Util.WriteToFile(FILEPAHT_INIT, aJsonString);

		Util.WriteToFile(FILEPATH_SAVE, Util.Compress(aJsonString));
	}
}
