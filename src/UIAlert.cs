/*
 * Shows short text alerts one at a time. Create shows an alert at once when none is visible and
 * queues it otherwise. Update moves to the next queued alert, or hides the panel, after
 * showDuration seconds. The scene instance registers itself in Start, so an alert created before
 * that, or with no instance present, is dropped.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIAlert : MonoBehaviour
{
    private static UIAlert instance;

    private float showDuration = 2f;

    public Text titleTf;

    public GameObject uiWrapper;
    
    public class AlertVO
    {
        public string title;
    }

    private static Queue<AlertVO> alertQueue = new Queue<AlertVO>();

    private float beginShowTime;

    private bool isShow;

    public static void Create(string title)
    {
        Create(new AlertVO{title = title});
    }

    public static void Create(AlertVO alertVO)
    {
        if (instance)
        {
            if (instance.isShow)
            {
                alertQueue.Enqueue(alertVO);
            }
            else
            {
                instance.Show(alertVO);
            }
        }
    }

    void Start()
    {
        instance = this;
        
        Hide();
    }

    void Update()
    {
        if(isShow && Time.time - beginShowTime>showDuration)
        {
            Next();   
        }
    }

    void Show(AlertVO alertVO)
    {
        uiWrapper.SetActive(true);
        
        var localPos = transform.localPosition;
        // Vector3 is a struct, so the copy is edited and then assigned back.
        localPos.Set(localPos.x, 0f, localPos.z);
        transform.localPosition = localPos;
        
        titleTf.text = alertVO.title;
        
        beginShowTime = Time.time;
        isShow = true;
        
        // Slides the panel up to y 100 over the first half of the display time.
        transform.DOLocalMoveY( 100f,showDuration*0.5f);
    }

    void Next()
    {
        if (alertQueue.Count > 0)
        {
            Show(alertQueue.Dequeue());
        }
        else
        {
            Hide();   
        }
    }

    void Hide()
    {
        // Jumps any running tween to its end so the panel does not keep moving while it is hidden.
        transform.DOComplete();
        
        isShow = false;
        
        uiWrapper.gameObject.SetActive(false);
    }
}
