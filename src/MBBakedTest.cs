/*
 * On Start, fills a colNum by rowNum grid of prefab copies at integer x/z positions, each with a
 * random tint and a clip. Every prefab needs an MBAnimator. ChangeColor runs before PlayAnim so
 * the tint is stored before the clip settings are written.
 */
using System.Collections.Generic;
using UnityEngine;

public class MBBakedTest : MonoBehaviour {

    public List<GameObject> prefabs;
    public List<Texture> textures;
    [Range(0, 3)]
    public int anim;

    [Range(1, 100)]
    public int colNum = 100;
    [Range(1, 100)]
    public int rowNum = 100;

    public bool isLoop = true;

    void Start() {

        int prefabIndex = 0;

        int texIndex = 0;

        int animIndex = 0;

        for (int i = 0; i < colNum; i++) {
            for (int j = 0; j < rowNum; j++) {
                GameObject newMeshEntity = GameObject.Instantiate(prefabs[prefabIndex]);

                newMeshEntity.GetComponent<Transform>().position = new Vector3(i, 0, j);

                MBAnimator animator = newMeshEntity.GetComponent<MBAnimator>();

                animator.ChangeColor(new Color(Random.Range(0, 1f), Random.Range(0, 1f), Random.Range(0, 1f)));

                animator.PlayAnim(animIndex, isLoop);

                // Prefab and clip indices wrap on their own, so instance k uses prefab k mod the
                // prefab count and clip k mod 4. This means clips must hold four entries.
                prefabIndex++;
                if (prefabIndex >= prefabs.Count) {
                    prefabIndex = 0;
                }

                texIndex++;
                if (texIndex >= 3) {
                    texIndex = 0;
                }

                animIndex++;
                if (animIndex >= 4) {
                    animIndex = 0;
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
