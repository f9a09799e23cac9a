/*
 * Builds a probability table for one character gacha from two group lists: the normal group
 * (_gachaGroupId) and the last group (_lastGachaGroupId). Each list is read in one pass that skips
 * entries with a seed below 1 and entries whose character, job or job grade lookup fails. Every
 * kept seed is added to that list's total, to a per-grade array, and to one stData per character
 * id held in a SortedDictionary. The popup then fills four grade labels for each slot and clones a
 * hidden row template for each character. Every percentage is a seed divided by its list's total,
 * truncated to three decimals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 캐릭터 가차 확률 확인용 팝업
/// </summary>
public class PopupShopGatchaProbability : PopupBase
{
    /// <summary>
    /// One table row. _name and _jobName are string-table ids passed to TableManager.String, and
    /// _seed and _lastSeed are summed seeds from the normal and last groups.
    /// </summary>
    private struct stData
    {
        public int                   _id;
        public int                   _name;
        public int                   _jobName;
        public int                   _seed;
        public int                   _lastSeed;
    }

    int     _index = 0;
    
    public void InitPopup(DesignCharacterGacha data)
    {
        UILabel   label = null;

        label = this.transform.Find("ProductName").GetComponent<UILabel>();
        label.text = string.Format(TableManager.String(60903), TableManager.String(data._name));

        List<DesignCharacterGachaGroup> normalGroups = new List<DesignCharacterGachaGroup>();
        int normalCharSeedSum = 0;
        // Sized to _lastCharacterJobGrade + 1 so that a grade number can index the array directly;
        // the labels below read indices 1 to 4.
        int[] normalSeedSumList = new int[TableManager.Instance._lastCharacterJobGrade + 1];
        for (int i = 0; i <= TableManager.Instance._lastCharacterJobGrade; i++)
        { normalSeedSumList[i] = 0; }


        List<DesignCharacterGachaGroup> lastGroups = new List<DesignCharacterGachaGroup>();
        int lastCharSeedSum = 0;
        int[] lastSeedSumList = new int[TableManager.Instance._lastCharacterJobGrade + 1];
        for (int i = 0; i <= TableManager.Instance._lastCharacterJobGrade; i++)
        { lastSeedSumList[i] = 0; }

        // Keyed by character id, so rows come out in ascending id order. A character that appears
        // several times, or in both groups, shares one row.
        SortedDictionary<int, stData> hashMap = new SortedDictionary<int, stData>();

        List<DesignCharacterGachaGroup> tGatchaGroup = TableManager.Instance.getDesignGachaGroup(data._gachaGroupId);
        if (null != tGatchaGroup)
        {
            foreach (var group in tGatchaGroup)
            {
                //0이하 제외
                if (group._characterSeed < 1)
                    continue;

                // If the character, job or grade lookup fails, the entry is skipped completely and
                // also left out of the totals.
                DesignCharacter tDesignCharacter = TableManager.Instance.GetDesignCharacter(group._characterId);
                if (null == tDesignCharacter)
                    continue;

                DesignCharacterJob tDesignCharacterJob = TableManager.Instance.GetDesignCharacterJob(tDesignCharacter._job);
                if (null == tDesignCharacterJob)
                    continue;

                var tCharacterGrade = TableManager.Instance.GetDesignCharacterJobGrade(tDesignCharacterJob._jobGrade);
                if (null == tCharacterGrade)
                    continue;

                stData st = new stData();
                st._id = group._characterId;
                // stData is a struct, so an existing row is copied out, removed, changed and added
                // back. Its name and job name stay as they were when the character was first seen.
                if (hashMap.ContainsKey(st._id))
                {
                    hashMap.TryGetValue(st._id, out st);
                    hashMap.Remove(st._id);
                }
                else
                {
                    st._name = tDesignCharacter._name;
                    st._jobName = tCharacterGrade._name;
                    st._seed = 0;
                    st._lastSeed = 0;
                }
                // Duplicate entries add up, for example seeds 30 and 20 for the same id give _seed
                // 50.
                st._seed = st._seed + group._characterSeed;
                hashMap.Add(st._id, st);


                normalCharSeedSum += group._characterSeed;
                normalSeedSumList[tCharacterGrade._jobGrade] += group._characterSeed;

                normalGroups.Add(group);
            }
        }

        // The same rules apply to the last group, but seeds go into _lastSeed and the last totals.
        // A character found only here keeps _seed 0 and shows "-" in the normal column.
        tGatchaGroup = TableManager.Instance.getDesignGachaGroup(data._lastGachaGroupId);
        if (null != tGatchaGroup)
        {
            foreach (var group in tGatchaGroup)
            {
                //0이하 제외
                if (group._characterSeed < 1)
                    continue;

                DesignCharacter tDesignCharacter = TableManager.Instance.GetDesignCharacter(group._characterId);
                if (null == tDesignCharacter)
                    continue;

                DesignCharacterJob tDesignCharacterJob = TableManager.Instance.GetDesignCharacterJob(tDesignCharacter._job);
                if (null == tDesignCharacterJob)
                    continue;

                var tCharacterGrade = TableManager.Instance.GetDesignCharacterJobGrade(tDesignCharacterJob._jobGrade);
                if (null == tCharacterGrade)
                    continue;

                stData st = new stData();
                st._id = group._characterId;
                if (hashMap.ContainsKey(st._id))
                {
                    hashMap.TryGetValue(st._id, out st);
                    hashMap.Remove(st._id);
                }
                else
                {
                    st._name = tDesignCharacter._name;
                    st._jobName = tCharacterGrade._name;
                    st._seed = 0;
                    st._lastSeed = 0;
                }
                st._lastSeed = st._lastSeed + group._characterSeed;
                hashMap.Add(st._id, st);

                lastCharSeedSum += group._characterSeed;
                lastSeedSumList[tCharacterGrade._jobGrade] += group._characterSeed;

                lastGroups.Add(group);
            }
        }

        //직업별 확률 배치
        Transform tTransform = this.transform.Find("RankProbability");

        tTransform = tTransform.Find("NormalSlot");
        label = tTransform.Find("NoviceNormal").GetComponent<UILabel>();
        // Indices 1 to 4 feed the Novice, Expert, Elite and Master labels. For example, 15 of 200
        // gives 15 / 200 * 100000 = 7500, truncated and divided by 1000 = 7.5. One of three gives
        // 33.333 with no rounding. A grade sum below 1 shows "-", so the division runs only when
        // the total is at least 1.
        label.text = (1 > normalSeedSumList[1]) ? "-" : string.Format(TableManager.String(60938), System.Math.Truncate((double)normalSeedSumList[1] / normalCharSeedSum * 100000) / 1000);
        label = tTransform.Find("ExpertNormal").GetComponent<UILabel>();
        label.text = (1 > normalSeedSumList[2]) ? "-" : string.Format(TableManager.String(60938), System.Math.Truncate((double)normalSeedSumList[2] / normalCharSeedSum * 100000) / 1000);
        label = tTransform.Find("EliteNormal").GetComponent<UILabel>();
        label.text = (1 > normalSeedSumList[3]) ? "-" : string.Format(TableManager.String(60938), System.Math.Truncate((double)normalSeedSumList[3] / normalCharSeedSum * 100000) / 1000);
        label = tTransform.Find("MasterNormal").GetComponent<UILabel>();
        label.text = (1 > normalSeedSumList[4]) ? "-" : string.Format(TableManager.String(60938), System.Math.Truncate((double)normalSeedSumList[4] / normalCharSeedSum * 100000) / 1000);

        // The last slot labels use the same formula with lastSeedSumList and lastCharSeedSum.
        tTransform = this.transform.Find("RankProbability");
        tTransform = tTransform.Find("LastSlot");
        label = tTransform.Find("NoviceLast").GetComponent<UILabel>();
        label.text = (1 > lastSeedSumList[1]) ? "-" : string.Format(TableManager.String(60938), System.Math.Truncate((double)lastSeedSumList[1] / lastCharSeedSum * 100000) / 1000);
        label = tTransform.Find("ExpertLast").GetComponent<UILabel>();
        label.text = (1 > lastSeedSumList[2]) ? "-" : string.Format(TableManager.String(60938), System.Math.Truncate((double)lastSeedSumList[2] / lastCharSeedSum * 100000) / 1000);
        label = tTransform.Find("EliteLast").GetComponent<UILabel>();
        label.text = (1 > lastSeedSumList[3]) ? "-" : string.Format(TableManager.String(60938), System.Math.Truncate((double)lastSeedSumList[3] / lastCharSeedSum * 100000) / 1000);
        label = tTransform.Find("MasterLast").GetComponent<UILabel>();
        label.text = (1 > lastSeedSumList[4]) ? "-" : string.Format(TableManager.String(60938), System.Math.Truncate((double)lastSeedSumList[4] / lastCharSeedSum * 100000) / 1000);

        //뽑기 가능 캐릭터 가차 확률표 만들기
        UIScrollView tScrollView = transform.Find("CharacterProbability").Find("ScrollView").GetComponent<UIScrollView>();
        UIGrid tGrid = tScrollView.transform.Find("Grid").GetComponent<UIGrid>();
        GameObject tPrefab = tGrid.transform.Find("CharacterProbabilitySet").gameObject;
        // The template stays inactive so only the activated clones appear in the grid.
        tPrefab.SetActive(false);

        foreach (var st in hashMap)
        {
            GameObject   tObj = NGUITools.AddChild(tGrid.gameObject, tPrefab);
            // Each clone is named after its character id.
            tObj.name = st.Value._id.ToString();
            tObj.SetActive(true);

            label = tObj.transform.Find("NameLabel").GetComponent<UILabel>();
            label.text = string.Format(TableManager.String(60909), TableManager.String(st.Value._name));
            label = tObj.transform.Find("RankLabel").GetComponent<UILabel>();
            label.text = string.Format(TableManager.String(60910), TableManager.String(st.Value._jobName));
            label = tObj.transform.Find("NormalSlotLabel").GetComponent<UILabel>();
            // The character's share of the normal total, truncated the same way as the grade
            // labels; a zero seed shows "-".
            label.text = (1 > st.Value._seed) ? "-" : string.Format(TableManager.String(60911), System.Math.Truncate((double)st.Value._seed / normalCharSeedSum * 100000) / 1000);
            label = tObj.transform.Find("LastSlotLabel").GetComponent<UILabel>();
            // The share is taken against the last group total, so a character's two columns can
            // differ even when its seeds are equal.
            label.text = (1 > st.Value._lastSeed) ? "-" : string.Format(TableManager.String(60912), System.Math.Truncate((double)st.Value._lastSeed / lastCharSeedSum * 100000) / 1000);
        }

        // Reposition lays out the new clones, and ResetPosition moves the scroll view back to its
        // start.
        tGrid.Reposition();
        tScrollView.ResetPosition();
    }

    #region Click Event
    public override void Message(UIButton btn) {
        // Both the No and Close buttons close the popup.
        if(btn.gameObject.name.Equals("No") || btn.gameObject.name.Equals("Close")) {
            PopupManager.Instance.Close(gameObject, Define.PopupAnimation.Close);
        }
    }
    #endregion
}
