/*
 * Draws a resource meter as a row of token images, where a full token stands for 10 units and a
 * half or small token for 5. Refresh maps the current, previous and maximum values to a state per
 * token and activates only as many tokens as the rounded maximum needs. When an animated refresh
 * sees the value fall, it stamps drainStartTime, and Update then runs UpdateDrain each frame.
 * UpdateDrain waits 0.75 s, drains tokens one after another starting from the highest index, then
 * stores the new value as previousValue and redraws. The fields previousValue,
 * animatingPreviousValue, animatingCurrentValue and tokensToDrain use -1 to mean unset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerResourceStub : ResourceStub, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    private int currentValue;

    private int maxValue;

    private List<ResourceTokenStub> resourceTokenStubs = new List<ResourceTokenStub>();

    private const int RESOURCE_PER_TOKEN = 10;

    private const int RESOURCE_PER_HALF_TOKEN = 5;

    private const float PRE_DRAIN_DELAY = 0.75f;

    private const float DRAIN_DURATION_PER_TOKEN = 0.15f;

    /// <summary>
    /// Total length of the staggered drain after the pause, for example 3 tokens take 0.45 s. It is
    /// negative while tokensToDrain is -1, so UpdateDrain reads it only after checking
    /// tokensToDrain &gt;= 0.
    /// </summary>
    private float currentDrainDuration => tokensToDrain * DRAIN_DURATION_PER_TOKEN;

    /// <summary>
    /// drainStartTime is -1 when idle, so any positive stamp means a drain is running.
    /// </summary>
    private bool drainInProgress => drainStartTime > 0f;

    /// <summary>
    /// True once the pre-drain pause has passed; Refresh uses it so that new drops during the
    /// draining phase do not restart the clock.
    /// </summary>
    private bool drainInPostDelay => drainInProgress && timeIntoDrain > PRE_DRAIN_DELAY;

    private float timeIntoDrain => Time.time - drainStartTime;

    private float drainStartTime = -1f;

    private int previousValue = -1;

    private int animatingPreviousValue = -1;

    private int animatingCurrentValue = -1;

    private int tokensToDrain = -1;

    private void Awake()
    {
        // Tokens are collected in hierarchy traversal order, and that order is the token index
        // used by Refresh and UpdateDrain.
        base.gameObject.RunOnChildrenRecursive(delegate (GameObject child)
        {
            ResourceTokenStub tokenStub = child.GetComponent<ResourceTokenStub>();
            if (tokenStub != null)
            {
                resourceTokenStubs.Add(tokenStub);
            }
        });
    }

    private void Update()
    {
        if (drainInProgress)
        {
            UpdateDrain();
        }
    }

    public void SetTokenImages(ResourceTokenImageSet image_set)
    {
        for (int i = 0; i < resourceTokenStubs.Count; i++)
        {
            resourceTokenStubs[i].SetTokenImages(image_set);
        }
    }

    public void Refresh(int current_value, int max_value, bool refresh_animations)
    {
        currentValue = current_value;
        maxValue = max_value;
        // The maximum rounds up to whole tokens and the values round up to half tokens. For
        // example, max 35 gives 40 and 4 active tokens, and current 23 gives 25.
        int roundedMaxValue = Mathf.CeilToInt((float)max_value / 10f) * 10;
        int roundedCurrentValue = Mathf.CeilToInt((float)current_value / 5f) * 5;
        int roundedPreviousValue = Mathf.CeilToInt((float)previousValue / 5f) * 5;
        int activeTokenCount = roundedMaxValue / 10;
        int count = resourceTokenStubs.Count;
        for (int i = 0; i < count; i++)
        {
            int tokenCurrentValue = roundedCurrentValue - i * 10;
            int tokenPreviousValue = roundedPreviousValue - i * 10;
            TokenState tokenState = TokenState.LargeEmpty;
            // When the maximum ends in 5, the last active token is drawn as a small half token.
            // With max 35 that is index 3, and with current 25 it gets 25 - 30 = -5, so it shows
            // as empty or draining.
            if (i == activeTokenCount - 1 && max_value % 10 == 5)
            {
                tokenState = ((tokenCurrentValue <= 0) ? ((tokenPreviousValue <= 0) ? TokenState.SmallEmpty : TokenState.SmallDrain) : TokenState.SmallFull);
            }
            else if (tokenCurrentValue <= 0)
            {
                // A token that is now empty shows a drain from whatever it held before: nothing,
                // half (previous share of 5 or less) or full.
                tokenState = ((tokenPreviousValue <= 0) ? TokenState.LargeEmpty : ((tokenPreviousValue <= 5) ? TokenState.LargeDrainLeftHalf : TokenState.LargeDrainFull));
            }
            else if (tokenCurrentValue <= 5)
            {
                tokenState = ((tokenPreviousValue <= 5) ? TokenState.LargeHalfFull : TokenState.LargeDrainRightHalf);
            }
            else
            {
                tokenState = TokenState.LargeFull;
            }
            resourceTokenStubs[i].SetTokenState(tokenState, refresh_animations);
            resourceTokenStubs[i].gameObject.SetActive(activeTokenCount > i);
        }
        // The first animated refresh seeds previousValue from the current value, so the -1 default
        // does not start a drain.
        if (refresh_animations && previousValue < 0)
        {
            previousValue = current_value;
        }
        // A drop restarts the 0.75 s pause if it arrives during the pause. A drop during the
        // draining phase is picked up when that drain ends.
        if (refresh_animations && current_value < previousValue && !drainInPostDelay)
        {
            drainStartTime = Time.time;
        }
        // Increases are stored at once and are not animated.
        if (refresh_animations && current_value > previousValue)
        {
            previousValue = current_value;
        }
    }

    private void UpdateDrain()
    {
        // The drain has finished, so the snapshot value becomes previousValue and a non-animated
        // refresh draws the settled token states.
        if (tokensToDrain >= 0 && timeIntoDrain > 0.75f + currentDrainDuration)
        {
            animatingPreviousValue = -1;
            previousValue = animatingCurrentValue;
            animatingCurrentValue = -1;
            tokensToDrain = -1;
            Refresh(currentValue, maxValue, refresh_animations: false);
            // If the value fell again during the drain, a new drain starts with its time backdated
            // by 0.75 s, which skips the pause.
            if (currentValue < previousValue)
            {
                drainStartTime = Time.time - 0.75f;
            }
            else
            {
                drainStartTime = -1f;
            }
        }
        else if (timeIntoDrain > 0.75f)
        {
            // Values are captured once when draining begins, so later Refresh calls do not change
            // which tokens this drain animates.
            if (animatingPreviousValue < 0)
            {
                animatingPreviousValue = previousValue;
                animatingCurrentValue = currentValue;
            }
            // Example: previous 35 and current 12 give floor(1.2) = 1 and ceil(3.5) = 4. That
            // drains 3 tokens, indices 1 to 3, starting after delays of 0.30, 0.15 and 0 s
            // respectively.
            int currentTokenCount = Mathf.FloorToInt((float)animatingCurrentValue / 10f);
            int previousTokenCount = Mathf.CeilToInt((float)animatingPreviousValue / 10f);
            float drainElapsed = timeIntoDrain - 0.75f;
            int firstTokenIndex = currentTokenCount;
            if (tokensToDrain < 0)
            {
                tokensToDrain = previousTokenCount - currentTokenCount;
            }
            for (int i = 0; i < tokensToDrain; i++)
            {
                int tokenIndex = firstTokenIndex + i;
                int lastTokenIndex = firstTokenIndex + tokensToDrain - 1;
                float tokenDrainDelay = DRAIN_DURATION_PER_TOKEN * (float)(lastTokenIndex - tokenIndex);
                // This token's turn has not come yet.
                if (!(drainElapsed > tokenDrainDelay))
                {
                    continue;
                }
                // Each token's ratio rises from 0 to 1 over 0.15 s once its delay has passed.
                float drainRatio = Mathf.Clamp01((drainElapsed - tokenDrainDelay) / DRAIN_DURATION_PER_TOKEN);
                if (tokenIndex >= 0 && tokenIndex < resourceTokenStubs.Count)
                {
                    resourceTokenStubs[tokenIndex].SetDrainRatio(drainRatio);
                }
            }
        }
    }
}
