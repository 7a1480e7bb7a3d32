using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One token of a PlayerResourceStub: its Image shows the sprite of its TokenState
/// </summary>
public class ResourceTokenStub : MonoBehaviour
{
    private ResourceTokenImageSet imageSet;
    private TokenState tokenState = TokenState.LargeEmpty;

    public void SetTokenImages(ResourceTokenImageSet image_set)
    {
        imageSet = image_set;
        ShowState(tokenState);
    }

    public void SetTokenState(TokenState token_state, bool animate)
    {
        if (animate && token_state != tokenState)
        {
            transform.DOPunchScale(Vector3.one * 0.2f, 0.2f);
        }
        tokenState = token_state;
        ShowState(token_state);
    }

    /// <summary>
    /// Drain progress of a token in a drain state: at 1 it shows what is left once drained
    /// </summary>
    public void SetDrainRatio(float drain_ratio)
    {
        if (drain_ratio < 1f)
        {
            return;
        }

        switch (tokenState)
        {
            case TokenState.LargeDrainFull:
            case TokenState.LargeDrainLeftHalf:
                ShowState(TokenState.LargeEmpty);
                break;
            case TokenState.LargeDrainRightHalf:
                ShowState(TokenState.LargeHalfFull);
                break;
            case TokenState.SmallDrain:
                ShowState(TokenState.SmallEmpty);
                break;
        }
    }

    private void ShowState(TokenState token_state)
    {
        if (imageSet != null && (int)token_state < imageSet.TokenStateBaseImages.Count)
        {
            GetComponent<Image>().sprite = imageSet.TokenStateBaseImages[(int)token_state];
        }
    }
}
