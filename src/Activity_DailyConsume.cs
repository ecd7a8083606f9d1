/*
 * Shows the daily-consume activity. The active period from the consume config and the player's
 * progress from the consume profile fill the bound Time, Des and a TaskList of DailyConsumeModel
 * rows, and each row also gets its task's targetType for its go button. OnCreate loads both
 * sources and runs a full Refresh. Later bring-ins and each "UserProfileUpdate" message run
 * RefreshState, which rebuilds only when the task count changed. GetState builds the titles and
 * scrolls to the first claimable row through UpdateGrid.
 */
using System.Collections;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class Activity_DailyConsume : AbstractPage
{

    private readonly Property<string> _privateTimeProperty = new Property<string>();
    private readonly Property<string> _privateDesProperty = new Property<string>();

    private readonly Collection<DailyConsumeModel> _privateTaskList = new Collection<DailyConsumeModel>();
    private bool firstShow = false;//是否第一次展示
    private ICommonActivityResRwdCfgData consumeCfg;
    private ICommonRewardTaskProfile consumeProfile;

    /// <summary>
    /// Blocks more scrolls in the current pass; cleared by RefreshState and when UpdateGrid
    /// finishes.
    /// </summary>
    private bool scrolled = false;
    private int scrollToIndex = -1;
    public ScrollRect scroll;





    public Activity_DailyConsume()
    {

    }


    public string Time
    {
        get
        {
            return this._privateTimeProperty.GetValue();
        }
        set
        {
            this._privateTimeProperty.SetValue(value);
        }
    }
    public string Des
    {
        get
        {
            return this._privateDesProperty.GetValue();
        }
        set
        {
            this._privateDesProperty.SetValue(value);
        }
    }


    public Collection<DailyConsumeModel> TaskList
    {
        get
        {
            return this._privateTaskList;
        }
    }

   

    private void GetState(DailyConsumeModel model, RewardTaskCfgItem item)
    {
        RewardTaskState state= consumeProfile.GetActivePeriodTaskState(model.taskIdx);

        model.StateId = (int)state;

        //填 Title

        int total = item.targetAmount;
        int has = consumeProfile.GetActivePeriodTaskCompletedAmount(item.targetType);
        // Capped so the title never shows more than the target: 12 done out of 10 gives 10 of 10.
        has = (has > total) ? total : has;


        string targeType = LanguageManager.GetValue(item.targetType);
        // LT2 titles take no extra text; other types pass their localized name, with LT1 using the
        // "LT" entry instead of its own.
        if (item.targetType=="LT2")
        {
            model.Title= MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.DailyConsume,item.targetType,has,total);
        }
        else
        {
            if(item.targetType=="LT1")
            {
                targeType = LanguageManager.GetValue("LT");
            }

             model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.DailyConsume, item.targetType, has, total,targeType);
        }


        
        
        //滚动
        if (state == RewardTaskState.CanReceive)
        {
            // A claimable first row jumps the list to its top and sets scrolled, so no later
            // claimable row in this pass starts a centred scroll.
            if(model.PositionIndex==0)
            {
                this.scrolled = true;
                this.scroll.verticalNormalizedPosition = 1f;
            }

            if (this.scroll != null)
            {
                // Only the first claimable row of a pass starts the coroutine, and not when it
                // matches the previous target.
                if (!this.scrolled && this.scrollToIndex != model.PositionIndex)
                {
                    this.scrollToIndex = model.PositionIndex;
                    this.scrolled = true;
                    base.StartCoroutine(this.UpdateGrid());
                }
            }
        }



       


    }

    /// <summary>
    /// Waits until GetChild has a child at scrollToIndex, then offsets by half the spare viewport
    /// height: a viewport of 500 and a row of 100 give 200.
    /// </summary>
    private IEnumerator UpdateGrid()
    {
        yield return new WaitUntil(() =>
        {
            return scroll.content.childCount > this.scrollToIndex;
        });

        RectTransform target = this.scroll.content.GetChild(this.scrollToIndex).GetComponent<RectTransform>();

        ScrollEx.ScrollRow(this.scroll, target, 1f, (ScrollEx.Height(this.scroll.viewport) - ScrollEx.Height(target)) / 2, 0);

        this.scrolled = false;
    }


    /// <summary>
    /// Full rebuild; returns without changes when no period is active.
    /// </summary>
    private void Refresh()
    {
        //最开始只会调用这个
        RewardTaskPeriod currentPeroid = consumeCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);

        if (currentPeroid == null)
        {
            return;
        }

        this.Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyConsume);

        //填Des
        this.Des = LocalizeUtils.GetActivityDes(currentPeroid.tag);


        List<RewardTaskCfgItem> taskList = currentPeroid.taskList;
        int currentPeroidTaskListCount = taskList.Count;

        //找到
        for (int i = 0; i < currentPeroidTaskListCount; i++)
        {
            DailyConsumeModel itemModel = UIBindingHelper.GetItem<DailyConsumeModel>(i, this.TaskList);

            RewardTaskCfgItem item = taskList[i];

            itemModel.taskIdx = i;
            // Kept on the row because OnTapGo picks its destination from it.
            itemModel.targetType = item.targetType;

            //填Reward
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(item.reward, itemModel.RewardList);

            //填State
            GetState(itemModel, item);

        }

        PageHepler.RemoveMoreoutItem<Collection<DailyConsumeModel>>(currentPeroidTaskListCount, this.TaskList);

    }

    /// <summary>
    ///只刷新状态
    /// </summary>
    private void RefreshState()
    {
        RewardTaskPeriod currentPeroid = consumeCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);

        // Reset before the null check so the next pass starts able to scroll.
        this.scrolled = false;

        if (currentPeroid == null)
        {
            return;
        }

        List<RewardTaskCfgItem> taskList = currentPeroid.taskList;
        // A period with a different task count rebuilds the rows instead.
        if (taskList.Count != this.TaskList.Count)
        {
            Refresh();
            return;
        }
        int currentPeroidTaskListCount = this.TaskList.Count;

        //找到
        for (int i = 0; i < currentPeroidTaskListCount; i++)
        {
            // Reuses rows as they are: taskIdx, targetType and rewards stay from the last Refresh.
            DailyConsumeModel itemModel = this.TaskList.GetItem(i);

            RewardTaskCfgItem item = taskList[i];

            //只填State
            GetState(itemModel, item);

        }

    }



    public override void OnCreate()
    {
        this.firstShow = true;

        // Config and profile are needed by Refresh, so they are set first.
        consumeCfg = CfgDataCollection.GetDailyConsumeRwdCfgData(true);
        consumeProfile = ProfileMgr.DailyConsumeRwdProfile;
        Refresh();

    }

    public override void OnBringIn()
    {
        // The first showing skips this, since OnCreate already ran Refresh.
        if (!firstShow)
        {
            this.RefreshState();
        }
        Messenger.AddListener("UserProfileUpdate", this.RefreshState);
    }



    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", this.RefreshState);
        if (this.firstShow)
        {
            this.firstShow = false;
        }

        base.OnDismiss();
    }



}
