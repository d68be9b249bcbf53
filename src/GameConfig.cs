using UnityEngine;

/// <summary>
/// The chapters (groups) and packs read from pack_info. Packs are numbered across chapters in
/// order, so the first chapter's packs come first.
/// </summary>
public class GameConfig : Singleton<GameConfig>
{
	private PackageList m_PackageList;

	void Awake()
	{
		m_PackageList = PackageList.GetPackageList();
	}

	public PackageInfo GetPackageInfo(int id)
	{
		return m_PackageList.m_Packages[id];
	}

	public int GetPackagesCount()
	{
		return m_PackageList.m_Packages.Count;
	}

	public int GetGroupCount()
	{
		return m_PackageList.m_Groups.Count;
	}

	public PackageGroup GetGroupInfo(int id)
	{
		return m_PackageList.m_Groups[id];
	}

	/// <summary>
	/// Stars a level of the pack is worth: the number of its chapter, 1 for the first.
	/// </summary>
	public int GetLevelStarByPackageID(int pack)
	{
		int nextChapterFirstPack = 0;
		for (int i = 0; i < m_PackageList.m_Groups.Count; i++)
		{
			nextChapterFirstPack += m_PackageList.m_Groups[i].totalPackage;
			if (pack < nextChapterFirstPack)
			{
				return i + 1;
			}
		}
		return m_PackageList.m_Groups.Count;
	}
}
