/*
 * Walks the object left at 1 unit per second until its x reaches -3.57. It then shows ThanhDung
 * once, switches animation and facing, and rises 10 units over 4 seconds before recycling itself
 * and calling CheckWin. OnEnable clears check so a pooled reuse plays again.
 */
using DG.Tweening;
using UnityEngine;

public class HoatCanhMap2 : MonoBehaviour
{
    public GameObject ThanhDung;
    private bool check;

   
    void OnEnable()
    {
        check = false;
        GetComponent<Animator>().Play("HoatCanhMap2");
        GetComponent<SpriteRenderer>().flipX = true;
        ThanhDung.SetActive(false);
    }

    void Update()
    {
        if (transform.position.x > -3.57f)
        {
           
            transform.Translate(Vector3.left * Time.deltaTime * 1f);
        }
        else if(!check)
        {
            // Setting check first means the rise tween is started only on the first frame past the
            // threshold, not every frame after it.
            check = true;
            ThanhDung.SetActive(true);
            GetComponent<Animator>().Play("HoatCanhMap2_2");
            GetComponent<SpriteRenderer>().flipX = false;
            transform.DOMoveY((transform.position.y + 10), 4).OnComplete(() =>
            {
                gameObject.Recycle();
                IGameController.Instance.CheckWin();
            });
        }
    }
}
