/*
 * Tracks achievement-style objectives, each tied to a game statistic and holding an ordered list
 * of targets with Gem rewards. Init subscribes to stat updates, builds the built-in objectives,
 * overlays saved progress from GameDataManager, then lists targets that are completed but not yet
 * claimed. Each stat update advances the targets of the objective whose id equals the stat id, and
 * ClaimReward pays out the first completed target, moves it to Claimed or back to InProgress, and
 * saves. The yet-to-claim list backs IsRewardAvaialable, and objectiveStatusUpdated is a static
 * event raised through ObjectiveStatusUpdated.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class VELTEREL_DR_ObjectivesManager : VELTEREL_WB_Singleton<VELTEREL_DR_ObjectivesManager>,IInitCallBack {

    /// <summary>
    /// Keyed by objective id, which is also the stat id HandleStatUpdated looks up, so an objective
    /// only receives updates when the two match.
    /// </summary>
    Dictionary<string, VELTEREL_DR_Objective> objectivesDict = new Dictionary<string, VELTEREL_DR_Objective>();

    /// <summary>
    /// Completed targets waiting for ClaimReward; kept free of duplicates by Contains checks before
    /// every add.
    /// </summary>
    List<VELTEREL_DR_ObjectiveTarget> targetsYetToBeClaimed = new List<VELTEREL_DR_ObjectiveTarget>();
    

    public static event Action objectiveStatusUpdated;
	
	public void Init(System.Action callBack)
	{ 
        GameStatistics.gameStatUpdated+=GameStatistics_gameStatUpdated;
        // Definitions must exist before LoadObjsFromData, which copies saved values only onto
        // objectives and targets already defined; the yet-to-claim list is built last because it
        // reads the loaded statuses.
        DefineObjectives();
        LoadObjsFromData();
        LoadYetToClaimTargets();
        UISplashScreen.UnRegisterSingleton(this.gameObject);
        callBack.Invoke();
	}

    void GameStatistics_gameStatUpdated(string statID, GameStat stat, int amountAdded)
    {
        HandleStatUpdated(statID, stat, amountAdded);
    }

    void DefineObjectives()
    {
        // Ten highscore targets in rising order; HandleStatUpdated and ClaimReward both take the
        // first matching target in list order, so this order is the order players meet them.
        string id="STAT_HIGHSCORE";
        string assroofid="STAT_HIGHSCORE";
        VELTEREL_DR_ObjectiveType type=VELTEREL_DR_ObjectiveType.OneTime;
        List<VELTEREL_DR_ObjectiveTarget> tars = new List<VELTEREL_DR_ObjectiveTarget>();
        int target1=10;
        // Target ids join a prefix and the target value, e.g. target1 of 10 gives "highscore_10";
        // saved progress is matched back by these ids, so changing a value changes the id and
        // leaves any saved progress for the old id unused.
        tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target1, target1, 0, string.Format("Get a highscore of {0}", target1), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",50)));

        int target2=20;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target2, target2, 0, string.Format("Get a highscore of {0}", target2), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",75)));

        int target3=30;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target3, target3, 0, string.Format("Get a highscore of {0}", target3), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",100)));

        int target4=40;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target4, target4, 0, string.Format("Get a highscore of {0}", target4), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",125)));

        int target5=50;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target5, target5, 0, string.Format("Get a highscore of {0}", target5), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",150)));

        int target6=70;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target6, target6, 0, string.Format("Get a highscore of {0}", target6), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",200)));

        int target7=90;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target7, target7, 0, string.Format("Get a highscore of {0}", target7), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",250)));

        int target8=100;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target8, target8, 0, string.Format("Get a highscore of {0}", target8), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",300)));

		int target9 = 125;
		tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target9, target9, 0, string.Format("Get a highscore of {0}", target9), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",400)));

		int target10 = 150;
		tars.Add(new VELTEREL_DR_ObjectiveTarget("highscore_" + target10, target10, 0, string.Format("Get a highscore of {0}", target10), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",500)));

        // Both flags true: every in-progress target is updated on each stat change, and its count
        // is set from the stat's value rather than increased.
        CreateObjective(id, assroofid, type, tars,true,true);



        // The same local variables are reused for the play-count objective, whose target ids use
        // the "gamecount_" prefix.
        id="STAT_PLAY_COUNT";
        assroofid="STAT_PLAY_COUNT";
        type=VELTEREL_DR_ObjectiveType.OneTime;
        tars = new List<VELTEREL_DR_ObjectiveTarget>();
        target1=10;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("gamecount_" + target1, target1, 0, string.Format("Play {0} games", target1), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",25)));

        target2=25;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("gamecount_" + target2, target2, 0, string.Format("Play {0} games", target2), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",50)));

        target3=50;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("gamecount_" + target3, target3, 0, string.Format("Play {0} games", target3), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",75)));

        target4=100;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("gamecount_" + target4, target4, 0, string.Format("Play {0} games", target4), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",150)));

        target5=150;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("gamecount_" + target5, target5, 0, string.Format("Play {0} games", target5), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",250)));

        target6=200;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("gamecount_" + target6, target6, 0, string.Format("Play {0} games", target6), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",300)));

        target7=300;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("gamecount_" + target7, target7, 0, string.Format("Play {0} games", target7), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",500)));

        target8=500;
        tars.Add(new VELTEREL_DR_ObjectiveTarget("gamecount_" + target8, target8, 0, string.Format("Play {0} games", target8), VELTEREL_DR_ObjectiveStatus.InProgress,new VELTEREL_DR_ObjectiveReward("Gems",1000)));

        CreateObjective(id, assroofid, type, tars,true,true);

    }

    /// <summary>
    /// Dictionary.Add throws if the id is already present, so each objective id may be defined
    /// once.
    /// </summary>
    void CreateObjective(string id, string assStatid, VELTEREL_DR_ObjectiveType objtype, List<VELTEREL_DR_ObjectiveTarget> targets, bool isCumulative = false, bool isDirectRead = false)
    {
        VELTEREL_DR_Objective obj = new VELTEREL_DR_Objective(id, assStatid, objtype, targets, isCumulative,isDirectRead);
        objectivesDict.Add(id, obj);
    }

    void LoadObjsFromData()
    {
        // A null or empty result from GameDataManager leaves the code-defined defaults untouched.
        Dictionary<string, VELTEREL_DR_Objective> objsFromData = GameDataManager.Instance.GetGameObjectives();
        if (objsFromData != null)
        {
            if (objsFromData.Count > 0)
            {
                foreach (VELTEREL_DR_Objective obj in objsFromData.Values)
                {
                    // Saved objectives with no definition here are skipped, and saved targets with
                    // no matching id are ignored.
                    if (objectivesDict.ContainsKey(obj.id))
                    {
                        List<VELTEREL_DR_ObjectiveTarget> tars = obj.targets;
                        {
                            for (int i = 0; i < tars.Count; i++)
                            {
                                var targetInGameObjData = objectivesDict[obj.id].targets.FirstOrDefault(p => p.id == tars[i].id);
                                if (null != targetInGameObjData)
                                {
                                    // Only target, curr and status come from saved data; the
                                    // reward and other fields keep the values from
                                    // DefineObjectives.
                                    targetInGameObjData.target = tars[i].target;
                                    targetInGameObjData.curr = tars[i].curr;
                                    targetInGameObjData.status = tars[i].status;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Saves even when nothing was loaded, so stored data is rewritten from the merged
        // definitions on each Init.
        GameDataManager.Instance.SaveObjectives(objectivesDict);
    }

    void LoadYetToClaimTargets()
    {
        // Rebuilt from scratch from current statuses; targets already Claimed or still InProgress
        // stay out.
        targetsYetToBeClaimed.Clear();
        foreach (VELTEREL_DR_Objective gameObj in objectivesDict.Values)
        {
            for (int i = 0; i < gameObj.targets.Count; i++)
            {
                if (gameObj.targets[i].status == VELTEREL_DR_ObjectiveStatus.Completed)
                {
                    if (!targetsYetToBeClaimed.Contains(gameObj.targets[i]))
                    {
                        targetsYetToBeClaimed.Add(gameObj.targets[i]);
                    }
                }
            }
        }
    }

    void HandleStatUpdated(string statID, GameStat stat, int amountAdded)
    {
        if (objectivesDict.ContainsKey(statID))
        {
            VELTEREL_DR_Objective primaryObj = objectivesDict[statID];
          
            List<VELTEREL_DR_ObjectiveTarget> tars = primaryObj.targets;
            // Cumulative objectives advance every InProgress target at once; e.g. a play-count
            // stat with Count 12 sets both the 10 and 25 targets to 12, while completed and
            // claimed targets are left alone.
            if (primaryObj.isCumulative)
            {
                for (int i = 0; i < tars.Count; i++)
                {
                    VELTEREL_DR_ObjectiveTarget tar = tars[i];
                    if (tar.status == VELTEREL_DR_ObjectiveStatus.InProgress)
                    {
                        if (primaryObj.isDirectReadFromStat)
                        {
                            // Direct-read objectives copy the stat's Count; the other branch adds
                            // the amountAdded delta instead.
                            tar.SetCount(stat.Count);
                        }
                        else
                        {
                            tar.IncreaseCount(amountAdded);
                        }

                    }
                }
            }
            else
            {
                // Non-cumulative objectives advance only the first InProgress target in list
                // order; if none is in progress the update is dropped.
                var tar = primaryObj.targets.FirstOrDefault(p => p.status == VELTEREL_DR_ObjectiveStatus.InProgress);
                if (tar != null)
                {
                    if (primaryObj.isDirectReadFromStat)
                    {
                        tar.SetCount(stat.Count);
                    }
                    else
                    {
                        tar.IncreaseCount(amountAdded);
                    }

                }

            }
        }
    }

    /// <summary>
    /// Public entry for adding a completed target; a target already listed is not added again.
    /// </summary>
    public void AddTargetToYetToClaimList(VELTEREL_DR_ObjectiveTarget t)
    {
        if (!targetsYetToBeClaimed.Contains(t))
        {
            targetsYetToBeClaimed.Add(t);
        }
    }

    public void ClaimReward(string objid)
    {
        if (objectivesDict.ContainsKey(objid))
        {
            VELTEREL_DR_Objective obj = objectivesDict[objid];
            // Pays out the first Completed target in list order, so with several completed only
            // one is claimed per call.
            var tar = obj.targets.FirstOrDefault(p => p.status == VELTEREL_DR_ObjectiveStatus.Completed);
            if (tar != null)
            {
                VELTEREL_DR_ObjectiveReward reward = tar.reward;
				RalraTo.VirtualStorage.GiveItem(reward.virtualItemID, reward.count);

                AudioManager.Instance.PlayAudioClip("Coins", 1, 1, false, false, LeanTweenType.linear, 0);
                if (targetsYetToBeClaimed.Contains(tar))
                    targetsYetToBeClaimed.Remove(tar);

                // Repeated objectives reset the target to a zero count and InProgress so it can be
                // earned again; one-time objectives mark it Claimed, which keeps it out of later
                // claims and out of the active-target lookup.
                if (obj.type == VELTEREL_DR_ObjectiveType.Repeated)
                {
                    tar.curr = 0;
                    tar.ChangeStatus(VELTEREL_DR_ObjectiveStatus.InProgress);
                }
                else
                    tar.ChangeStatus(VELTEREL_DR_ObjectiveStatus.Claimed);

            }
            // Saving happens for any known objective id, even when no completed target was found;
            // an unknown id saves nothing.
            GameDataManager.Instance.SaveObjectives(objectivesDict);
            GameDataManager.Instance.Save();


        }
    }

    public VELTEREL_DR_ObjectiveTarget GetCurrentActiveTargetOfObjective(string objid)
    {
        if (objectivesDict.ContainsKey(objid))
        {

            VELTEREL_DR_Objective obj = objectivesDict[objid];
            // Takes the first target that is Completed or InProgress, so a finished but unclaimed
            // target is returned before the next one in progress.
            var tar = obj.targets.FirstOrDefault(p => p.status == VELTEREL_DR_ObjectiveStatus.Completed || p.status == VELTEREL_DR_ObjectiveStatus.InProgress);
            if (null == tar)
            {
                // All targets claimed: falls back to the last one, e.g. highscore_150; this needs
                // at least one target, since an empty list gives index -1 and throws.
                tar = obj.targets[obj.targets.Count - 1];
            }
            return tar;
        }
        return null;
    }

    public Dictionary<string, VELTEREL_DR_Objective> GetGameObjectives()
    {
        // Returns the live dictionary itself, so changes a caller makes to it or its targets
        // change this manager's state.
        return objectivesDict;

    }



    public bool IsRewardAvaialable()
    {
        if (targetsYetToBeClaimed.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Raises the static event on request; with no subscribers it does nothing.
    /// </summary>
    public void ObjectiveStatusUpdated()
    {
        if (objectiveStatusUpdated != null)
            objectiveStatusUpdated();
    }
}
