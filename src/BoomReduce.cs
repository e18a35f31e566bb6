/*
 * Groups BoomMovie animations: Start hides them all, and PlayEffect restarts the one at the given
 * index.
 */
using UnityEngine;

public class BoomReduce : MonoBehaviour {
    public BoomMovie[] movies;

    // Use this for initialization
    void Start () {
        stopAll();
    }
    
    public void PlayEffect(int index)
    {
        movies[index].playStart();
    }

    public void stopAll()
    {
        for (int i = 0; i < movies.Length; i++)
        {
            movies[i].stop();
        }
    }
}
