/*
 * Base panel for a guide hint image that either slides between two local positions or blinks in
 * place. StartMove tweens the image with DOTween and hides it when the tween completes. StartPoint
 * places the image and runs ShowPoint, which cycles alpha through a fixed four-step pattern the
 * given number of times and then hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 引导功能
public class GuideControl : FormControl
{
    public Image GuideImage;

    private void Awake()
    {
        GuideImage.gameObject.SetActive(false);
    }

    protected void StartMove(Vector3 start, Vector3 end, float duration)
    {
        GuideImage.gameObject.SetActive(true);
        GuideImage.transform.localPosition = start;
        Tweener tween = GuideImage.transform.DOLocalMove(end, duration, false);
        tween.OnComplete(FinishHandle);
    }

    protected void StartPoint(Vector3 pos, int times, float duration)
    {
        GuideImage.gameObject.SetActive(true);
        GuideImage.transform.localPosition = pos;
        StartCoroutine(ShowPoint(times, duration));
    }

    protected System.Collections.IEnumerator ShowPoint(int times, float duration)
    {
        List<float> a_list = new List<float>();
        a_list.Add(0.5f);
        a_list.Add(0.8f);
        a_list.Add(0.5f);
        a_list.Add(0.2f);

        // Each alpha step holds an equal share of the duration. For duration 2 and times 1, each
        // step waits 2 / (1 × 4) = 0.5 s. If times is 0, the loop never runs and the image is
        // hidden at once.
        float wait_t = duration / (times * a_list.Count);
        // The colour stays white; only alpha changes from step to step.
        Color color = new Color(1, 1, 1, 0);
        for (int i = 0; i < times; i++)
        {
            foreach (float color_a in a_list)
            {
                color.a = color_a;
                GuideImage.color = color;
                yield return new WaitForSeconds(wait_t);
            }
        }
        FinishHandle();
    }

    protected void FinishHandle()
    {
        GuideImage.gameObject.SetActive(false);
    }
}
