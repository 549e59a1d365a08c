using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the ready offers among its children one after another (the VIP offer first when the VIP
/// button asked for it), then goes back to the start screen.
/// </summary>
public class OffersSceneManager : MonoBehaviour
{
    private List<IsReadyAble> offers;
    private Offer currentOffer;

    private void Start()
    {
        // The VIP button's FadeIn left the screen black.
        Singleton<GlobalFader>.Instance.FadeOut(0.5f);
        offers = new List<IsReadyAble>(GetComponentsInChildren<IsReadyAble>());

        if (PlayerPrefsAdapter.ForceVIPOffer)
        {
            // Asked for by the player, so shown without the offer's own rules.
            PlayerPrefsAdapter.ForceVIPOffer = false;
            IsReadyAble vipOffer = offers.Find(offer => offer is VIPOffer);
            offers.Remove(vipOffer);
            vipOffer.SetActiveOffer();
            return;
        }

        ShowNextOffer();
    }

    public void InitExitOfferButton(Offer offer)
    {
        currentOffer = offer;
        offer.exitButton.onClick.AddListener(OnNextButtonClick);
    }

    public void OnNextButtonClick()
    {
        Destroy(currentOffer.gameObject);
        ShowNextOffer();
    }

    private void ShowNextOffer()
    {
        while (offers.Count > 0)
        {
            IsReadyAble offer = offers[0];
            offers.RemoveAt(0);
            if (offer.IsReady())
            {
                offer.SetActiveOffer();
                return;
            }
        }

        SceneLoader.Instance.UnloadScene("Scenes/OffersScene");
        SceneLoader.Instance.LoadSceneAdditive("Scenes/StartGameScene");
    }
}
