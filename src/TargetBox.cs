/*
 * Builds and tracks the level's target-word area, which sits between the top and middle anchors.
 * InitTargetBox lays out whole words in columns, with the keyword alone on the top row.
 * InitTargetBoxCross places letter frames on a crossword grid, where crossing words share one
 * frame per cell. Both spawn objects from SimplePool and append them to the lists. Release
 * despawns them and clears the lists, so it must run before the next Init. OnWordPicked, OnHint,
 * OnHintCross and IsCompleted read and update those same lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetBox : MonoBehaviour {

	/// <summary>
	/// Decides which lists IsCompleted and Release walk.
	/// </summary>
	private LevelType m_LevelType;

	private List<TargetWord> m_TargetWords = new List<TargetWord>();

	/// <summary>
	/// Filled only in cross mode. Entry j of m_LettersIndex holds the cell number (row * width +
	/// column) of frame j here, so the two lists stay parallel.
	/// </summary>
	private List<LetterFrame> m_LettersList = new List<LetterFrame>();

	private List<int> m_LettersIndex = new List<int>();

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {

    }

	/// <summary>
	/// answer holds one entry per word, separated by '/'. Each entry is a comma list of cell
	/// numbers, where cell = row * width + column. words[k][i] is the letter for the i-th cell of
	/// word k. For example, with width 5, cell 7 is row 1, column 2.
	/// </summary>
	public void InitTargetBoxCross(int width, int height, List<string>words, string answer)
	{
		m_LevelType = LevelType.CROSS;
		float top = GameManager.Instance.m_AnchorTop.position.y;
		float middle = GameManager.Instance.m_AnchorMid.position.y;
		float left = -GameManager.Instance.m_HalfWidth + UIBoardGrid.UI_SCREEN_MARGIN;
		float right = -left;
		float boxWidth = right - left;
		float boxHeight = top - middle;

		// Measures the grid in block units: width cells of BLOCK_SIZE, each followed by a gap of 1
		// - GAP_SCALE, minus the trailing gap. Dividing the box size by this gives the scale per
		// unit, and the smaller of the two axes wins so the grid fits both ways.
		float blockSizeAcross = boxWidth / (width * (UIBoardGrid.BLOCK_SIZE + (1 - UIBoardGrid.GAP_SCALE)) - (1 - UIBoardGrid.GAP_SCALE));
		float blockSizeDown = boxHeight / (height * (UIBoardGrid.BLOCK_SIZE + (1 - UIBoardGrid.GAP_SCALE)) - (1 - UIBoardGrid.GAP_SCALE));

		float blockSize = blockSizeAcross > blockSizeDown ? blockSizeDown : blockSizeAcross;				

		float gridHeight = height * blockSize + (height - 1) * (1 - UIBoardGrid.GAP_SCALE) * blockSize;
		float gridWidth = width * blockSize + (width - 1) * (1 - UIBoardGrid.GAP_SCALE) * blockSize;

		float verticalMargin = (boxHeight - gridHeight) / 2;
		float horizontalMargin = (boxWidth - gridWidth) / 2;

		// Marks with 1 every cell used by any answer, so fully empty border rows and columns can
		// be counted.
		int[,] ansMap = new int[height, width];

		for (int i = 0; i < height; i ++)
		{
			for (int j = 0; j < width; j ++)
			{
				ansMap[i, j] = 0;
			}
		}

		string[] answers = answer.Split('/');

		for (int j = 0; j < answers.Length; j ++)
		{
			string[] cells = answers[j].Split(',');
			for (int k = 0; k < cells.Length; k ++)
			{
				int cell = int.Parse(cells[k]);
				int row = cell / width;
				int column = cell % width;
				ansMap[row, column] = 1;
			}
		}

		// Each margin counts the fully empty columns or rows on one side, stopping at the first
		// one that is used.
		int leftMargin = 0;
		int rightMargin = 0;
		int topMargin = 0;
		int bottomMargin = 0;

		// left margin
		for (int k = 0; k < width; k ++)
		{
			bool isValid = false;
			for (int i = 0; i < height; i ++)
			{
				if (ansMap[i, k] == 1)
				{
					isValid = true;
					break;
				}
			}

			if (isValid)
			{
				break;
			}
			leftMargin ++;
		}
		// right margin
		for (int k = width - 1; k >= 0; k --)
		{			
			
			bool isValid = false;
			for (int i = 0; i < height; i ++)
			{
				if (ansMap[i, k] == 1)
				{
					isValid = true;
					break;
				}
			}

			if (isValid)
			{
				break;
			}
			rightMargin ++;
		}


		// top margin
		for (int k = 0; k < height; k ++)
		{
			bool isValid = false;
			for (int i = 0; i < width; i ++)
			{
				if (ansMap[k, i] == 1)
				{
					isValid = true;
					break;
				}
			}

			if (isValid)
			{
				break;
			}
			topMargin ++;
		}
		// bottom margin
		for (int k = height - 1; k >= 0; k --)
		{			
			
			bool isValid = false;
			for (int i = 0; i < width; i ++)
			{
				if (ansMap[k, i] == 1)
				{
					isValid = true;
					break;
				}
			}

			if (isValid)
			{
				break;
			}
			bottomMargin ++;
		}

		// Shifts the grid by half the difference in empty columns or rows, so the used cells are
		// centred. For example, leftMargin 0 and rightMargin 2 move everything right by one cell
		// pitch, which is blockSize * (BLOCK_SIZE + 1 - GAP_SCALE).
		float totalMarginHorizontal = (rightMargin - leftMargin) * blockSize * (UIBoardGrid.BLOCK_SIZE + 1 - UIBoardGrid.GAP_SCALE) / 2;
		float totalMarginVertical = (bottomMargin - topMargin) * blockSize * (UIBoardGrid.BLOCK_SIZE + 1 - UIBoardGrid.GAP_SCALE) / 2;

		for (int k = 0; k < answers.Length; k ++)
		{
			GameObject wordObj = SimplePool.Spawn("TargetWord", Vector3.zero, Quaternion.identity);
			TargetWord tw = wordObj.GetComponent<TargetWord>();
			tw.InitTargetWordCross(words[k].ToLower());
			m_TargetWords.Add(tw);

			string[] cells = answers[k].Split(',');

			for (int i = 0; i < cells.Length; i ++)
			{
				int cell = int.Parse(cells[i]);
				int row = cell / width;
				int column = cell % width;

				int listIndex = -1;

				// A linear search of m_LettersIndex finds a frame already made for this cell.
				// Crossing words then share it, and the letter from the first word to reach the
				// cell is kept.
				for (int j = 0; j < m_LettersIndex.Count; j ++)
				{					
					if (m_LettersIndex[j] == cell)
					{
						listIndex = j;
						break;
					}
				}

				LetterFrame lf = null;

				if (listIndex != -1)
				{					
					lf = m_LettersList[listIndex];					
					tw.AddLetterCross(lf);					
				}
				else
				{					
					GameObject lfObj = SimplePool.Spawn("Letter_Frame", Vector3.zero, Quaternion.identity);
					lf = lfObj.GetComponent<LetterFrame>();
					lf.InitLetter(words[k][i]);
					m_LettersList.Add(lf);

					lfObj.transform.SetParent(this.transform);
					lfObj.transform.localScale = new Vector3(blockSize/2.1f, blockSize/2.1f, blockSize/2.1f);

					// Left edge plus the centring margins and half a block, then column times the
					// cell pitch. The y coordinate mirrors this downward from top.
					lfObj.transform.position = new Vector3(left + horizontalMargin + totalMarginHorizontal + blockSize * UIBoardGrid.BLOCK_SIZE/2 + column * blockSize * (UIBoardGrid.BLOCK_SIZE+1-UIBoardGrid.GAP_SCALE),
						top - verticalMargin - totalMarginVertical - blockSize * UIBoardGrid.BLOCK_SIZE/2 - row * blockSize * (UIBoardGrid.BLOCK_SIZE+1-UIBoardGrid.GAP_SCALE), 0);					

					tw.AddLetterCross(lf);
					m_LettersIndex.Add(cell);
				}
			}
		}
	}

    /// <summary>
    /// Sorts the caller's list in place, shortest first. The keyword goes centred on the top row,
    /// and the other words fill columns top to bottom, left to right.
    /// </summary>
    public void InitTargetBox(List<string> answer, string keyword, string specialKeyword, string complimentKeyword)
    {
		m_LevelType = LevelType.NORMAL;
        float top = GameManager.Instance.m_AnchorTop.position.y;
        float middle = GameManager.Instance.m_AnchorMid.position.y;
        float left = -GameManager.Instance.m_HalfWidth + UIBoardGrid.UI_SCREEN_MARGIN;
        float right = -left;
        float width = right - left;
        float height = top - middle;

        for (int i = 0; i < answer.Count - 1; i ++)
        {
            for (int j = i + 1; j < answer.Count; j ++)
            {
                if (answer[i].Length > answer[j].Length)
                {
                    string temp = answer[i];
                    answer[i] = answer[j];
                    answer[j] = temp;
                }
            }
        }

        // Gives 1 column for fewer than 5 answers, 2 for fewer than 20, otherwise 3.
        int columns = GetColumnNumber(answer.Count);
        int rows = GetRowNumber(answer.Count, columns);

        string[,] words = new string[rows, columns];

        int rowIndex = 0;
        int columnIndex = 0;
        int rowMax = 0;

        int[] maxLength = new int[columns];

        // Fills the grid column by column. maxLength keeps the longest word of each column, which
        // sets that column's width.
        for (int i = 0; i < answer.Count; i ++)
        {
            if (!answer[i].Equals(keyword))
            {
                words[rowIndex, columnIndex] = answer[i];
                if (maxLength[columnIndex] < answer[i].Length)
                {
                    maxLength[columnIndex] = answer[i].Length;
                }
                rowIndex ++;
                if (rowIndex >= rows)
                {
                    rowIndex = 0;
                    columnIndex ++;
                }
            }
        }
        // rowMax ends up as the larger of the keyword length and the summed column widths, that
        // is, the widest row in letters.
        if (rowMax < keyword.Length)
        {
            rowMax = keyword.Length;
        }
        int totalMaxLength = 0;
        for (int i = 0; i < columns; i ++)
        {
            totalMaxLength += maxLength[i];
        }
        float[] xPos = new float[columns];

		if (rowMax < totalMaxLength)
		{
			rowMax = totalMaxLength;
		}

        // Each letter takes 1.25 block units less a trailing 0.25, plus 0.5 per column gap. For
        // example, rowMax 10 with 2 columns gives 12.5 - 0.25 + 0.5 = 12.75.
        float widthMax = rowMax * 1.25f - 0.25f + (columns - 1) * 0.5f;

        // 1.35 block units for the keyword row and its spacing, plus rows blocks with the gaps
        // between them.
        float blockSizeDown = height / (1.35f + rows + (1 - UIBoardGrid.GAP_SCALE) * rows - (1 - UIBoardGrid.GAP_SCALE));
        float blockSizeAcross = (width) / (widthMax);
        float blockSize = blockSizeDown > blockSizeAcross ? blockSizeAcross : blockSizeDown;
        blockSize = blockSize > 1.7f ? 1.7f : blockSize;

        // Leftover vertical space after scaling. Half of it is subtracted from every y below, so
        // the layout is centred vertically.
        float adHeight = height - blockSize * (1.35f + rows + (1 - UIBoardGrid.GAP_SCALE) * rows - (1 - UIBoardGrid.GAP_SCALE));

        // Centres the whole width. Each later column starts after the previous column's longest
        // word and its gaps, plus 0.75 of a block.
        xPos[0] = left + (right - left - blockSize * widthMax) / 2;

        for (int i = 1; i < columns; i ++)
        {
            xPos[i] = xPos[i - 1] + maxLength[i - 1] * blockSize + (maxLength[i - 1] - 1) * (1 - UIBoardGrid.GAP_SCALE) * blockSize + 0.75f * blockSize;
        }
        rowIndex = 0;
        columnIndex = 0;
        for (int i = 0; i < answer.Count; i ++)
        {
            GameObject wordObj = SimplePool.Spawn("TargetWord", Vector3.zero, Quaternion.identity);

            TargetWord tw = wordObj.GetComponent<TargetWord>();
            tw.InitTargetWord(answer[i].ToLower(), blockSize);
            m_TargetWords.Add(tw);

            if (answer[i].Equals(keyword))
            {
                wordObj.transform.position = new Vector3(0, top - blockSize/2 - adHeight / 2, 0);
            }
            else
            {
				
				// A lone column is centred at x 0. Otherwise each word moves by half its
				// m_BoundWidth, so the words in a column line up from xPos.
				if (columns == 1)
				{
					// Starts below the keyword row (one block, 0.35 spacing and half a block),
					// then steps one row pitch per rowIndex.
					wordObj.transform.position = new Vector3 (0, top - blockSize - blockSize * 0.35f - blockSize * 0.5f - rowIndex * (blockSize + (1 - UIBoardGrid.GAP_SCALE) * blockSize) - adHeight / 2);
				}
				else
				{
					wordObj.transform.position = new Vector3(xPos[columnIndex] + tw.m_BoundWidth/2, top - blockSize - blockSize * 0.35f - blockSize * 0.5f - rowIndex * (blockSize + (1 - UIBoardGrid.GAP_SCALE) * blockSize) - adHeight / 2);
				}					

                rowIndex ++;
                if (rowIndex >= rows)
                {
                    rowIndex = 0;
                    columnIndex ++;
                }
            }

            // A word equal to both specialKeyword and complimentKeyword is marked only as special.
            if (answer[i].Equals(specialKeyword))
            {
                tw.SetAsSpecialKeyword();
            }
            else if (answer[i].Equals(complimentKeyword))
            {
                tw.SetAsComplimentKeyword();
            }
        }
    }

    /// <summary>
    /// Opens only the first word equal to v, without the effect. If no word matches, nothing
    /// happens.
    /// </summary>
    public void OpenWord(string v)
    {
        for (int i = 0; i < m_TargetWords.Count; i ++)
        {
            if (m_TargetWords[i].GetWord().Equals(v))
            {
                m_TargetWords[i].OpenNoEffect();
                break;
            }
        }
    }

    private int GetColumnNumber(int answerCount)
    {
        if (answerCount < 5)
        {
            return 1;
        }
        else if (answerCount < 20)
        {
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// Ceiling of (answerCount - 1) / colNum; the minus one leaves out the keyword row. For
    /// example, 8 answers and 2 columns give 7 / 2 = 3, plus 1 for the remainder, so 4 rows.
    /// </summary>
    private int GetRowNumber(int answerCount, int colNum)
    {
        return (answerCount - 1)/colNum + (((answerCount - 1)%colNum == 0) ? 0 : 1);
    }

    /// <summary>
    /// Normal levels need every word completed; cross levels need every letter frame completed.
    /// Empty lists count as complete, and any other level type returns false.
    /// </summary>
    public bool IsCompleted()
    {
		if (m_LevelType == LevelType.NORMAL) 
		{
			for (int i = 0; i < m_TargetWords.Count; i ++)
			{
				if (!m_TargetWords[i].completed)
				{
					return false;
				}
			}
			return true;
		} 
		else if(m_LevelType == LevelType.CROSS)
		{
			for (int i = 0; i < m_LettersList.Count; i ++)
			{
				if (!m_LettersList[i].completed) 
				{
					return false;
				}
			}
			return true;			
		}
        return false;
    }

    /// <summary>
    /// Words only reference the shared letter frames, so in cross mode each frame is unparented and
    /// despawned once from m_LettersList.
    /// </summary>
    public void Release()
    {
		if (m_LevelType == LevelType.NORMAL) 
		{
			for (int i = 0; i < m_TargetWords.Count; i ++)
			{
				m_TargetWords[i].Release();
				SimplePool.Despawn(m_TargetWords[i].gameObject);
			}
			m_TargetWords.Clear();
		} 
		else 
		{
			for (int i = 0; i < m_TargetWords.Count; i ++)
			{
				m_TargetWords[i].ReleaseCross();
				SimplePool.Despawn(m_TargetWords[i].gameObject);
			}
			m_TargetWords.Clear();

			for (int i = 0; i < m_LettersList.Count; i ++)
			{
				m_LettersList[i].transform.SetParent(null);
				SimplePool.Despawn(m_LettersList[i].gameObject);
			}
			m_LettersList.Clear();
			m_LettersIndex.Clear();
		}
    }
	
	/// <summary>
	/// During tutorial steps 1 and 2, only "be" or "bed" is accepted, and RIGHT_NEW is returned
	/// even if the word was already open. Any other word returns WRONG, even a valid one.
	/// </summary>
	public WordStatus OnWordPicked(string s)
	{
		if (Singleton<UITutorial>.Instance.IsOn() && Singleton<UITutorial>.Instance.GetCurrentStep() == 1)
		{            
            if (s.Equals("be"))
            {
				for (int j = 0; j < m_TargetWords.Count; j++)
                {
                    if (m_TargetWords[j].GetWord().Equals(s) && !m_TargetWords[j].opened)
					{
						m_TargetWords[j].ShowAnswer();
					}
				}
                Singleton<UITutorial>.Instance.OnEnd1();
                return WordStatus.RIGHT_NEW;
            }
			else
			{
				return WordStatus.WRONG;
			}
		}
		else if (Singleton<UITutorial>.Instance.IsOn() && Singleton<UITutorial>.Instance.GetCurrentStep() == 2)
		{         
			if (s.Equals("bed"))
			{
				for (int j = 0; j < m_TargetWords.Count; j++)
				{
					if (m_TargetWords[j].GetWord().Equals(s) && !m_TargetWords[j].opened)
					{
						m_TargetWords[j].ShowAnswer();
					}
				}
				Singleton<UITutorial>.Instance.OnEnd2();
                return WordStatus.RIGHT_NEW;
            }
			else
			{
				return WordStatus.WRONG;
			}
		}
		else
		{
			WordStatus result = WordStatus.WRONG;
			for (int i = 0; i < m_TargetWords.Count; i ++)
			{
				// Only the first matching word decides: unopened means RIGHT_NEW and it is
				// revealed, already opened means RIGHT_OLD.
				if (m_TargetWords[i].GetWord().Equals(s))
				{
					if (!m_TargetWords[i].opened)
					{
						result = WordStatus.RIGHT_NEW;
						m_TargetWords[i].ShowAnswer();
					}
					else
					{
						result = WordStatus.RIGHT_OLD;
					}
					break;
				}
			}

			// Hidden words are checked only when no target word matched.
			if (result == WordStatus.WRONG && Singleton<GameManager>.Instance.IsHiddenWord(s))
			{
				if (Singleton<GameManager>.Instance.IsHiddenWordCollected(s))
				{
					result = WordStatus.HIDDEN_OLD;
				}
				else
				{
					result = WordStatus.HIDDEN_NEW;
				}
			}

			return result;
		}
	}

    /// <summary>
    /// Picks the uncompleted word with the fewest hints, and ties go to the earliest. Starting at
    /// 20 means a word with 20 or more hints is never chosen. Returns false when nothing qualifies.
    /// </summary>
    public bool OnHint()
    {
        int minHint = 20;
        int minIndex = -1;
        for (int i = 0; i < m_TargetWords.Count; i ++)
        {
            if (!m_TargetWords[i].completed && minHint > m_TargetWords[i].hintCount)
            {
                minHint = m_TargetWords[i].hintCount;
                minIndex = i;
            }
        }
        if (minIndex != -1)
        {
            m_TargetWords[minIndex].OnHint();
            return true;
        }
                
        return false;
    }

	/// <summary>
	/// Reveals one random unopened letter. It then rechecks every unopened word, so a word finished
	/// by that letter is reported to bakeOffManager.
	/// </summary>
	public bool OnHintCross()
	{
		List<int> validSlot = new List<int>();
		for (int i = 0; i < m_LettersList.Count; i ++)
		{
			if (!m_LettersList[i].opened)
			{
				validSlot.Add(i);
			}
		}
		if (validSlot.Count > 0)
		{
			int rand = Random.Range(0, validSlot.Count);
			m_LettersList[validSlot[rand]].ShowAnswer();
			for (int i = 0; i < m_TargetWords.Count; i ++)
			{
				if (!m_TargetWords[i].opened)
				{
					m_TargetWords[i].UpdateStatus();
					if (m_TargetWords[i].opened)
					{
						Singleton<PlayerProfile>.Instance.bakeOffManager.OnWordOpened();
					}
				}
			}
			return true;
		}

		return false;
	}

    public int GetNumberWordsNotCompleted()
    {
        int result = 0;

        for (int i = 0; i < m_TargetWords.Count; i ++)
        {
            if (!m_TargetWords[i].completed)
            {
                result ++;
            }
        }

        return result;
    }
}
