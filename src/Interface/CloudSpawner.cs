/*
 * Spawns CloudCount randomly chosen cloud prefabs as children and moves each one along a straight,
 * looping line with a FenneLio tween. Clouds are keyed by index in ActiveClouds. Each tween
 * carries that index in Params so MoveCloud can find its cloud. Setting Recreate rebuilds every
 * cloud on the next Update.
 */
using System;
using System.Collections.Generic;
using FenneLio;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Interface
{
    public class CloudSpawner : MonoBehaviour
    {
        public GameObject[] Prefabs;
        public float TimeMin;
        public float TimeMax;
        public float DelayMin;
        public float DelayMax;
        public int CloudCount;
        public Dictionary<int, GameObject> ActiveClouds = new Dictionary<int, GameObject>();
        public Vector3 Direction;
        public int Distance;
        public bool Recreate;

        void Update()
        {
            if (Recreate)
            {
                Recreate = false;

                foreach (var cloud in ActiveClouds)
                {
                    Destroy(cloud.Value);
                }

                // Removes each tween in the shared TweenManager list whose name starts with
                // "cloud". The dictionary is then cleared so CreateClouds can reuse keys 0 to
                // CloudCount-1 without a duplicate-key error.
                TweenManager.TweenList.RemoveAll(t => t.GetTweenData().Name.StartsWith("cloud"));

                ActiveClouds.Clear();
                CreateClouds();
            }
        }

        void Start()
        {
            CreateClouds();
        }

        void CreateClouds()
        {
            for (int i = 0; i < CloudCount; i++)
            {
                SpawnCloud(i);
            }
        }

        void SpawnCloud(int index)
        {
            Vector3 startPosition = GetStartingPoint();
            Vector3 finishPosition = GetFinishPoint(startPosition);

            // The integer Random.Range excludes its maximum, so the index stays inside Prefabs; an
            // empty Prefabs array throws.
            ActiveClouds.Add(index, (GameObject) Instantiate(Prefabs[Random.Range(0,Prefabs.Length)], startPosition, Quaternion.identity));
            ActiveClouds[index].transform.parent = transform;
            ActiveClouds[index].transform.localPosition = startPosition;

            // The duration is random between TimeMin and TimeMax, and in loop mode the cloud
            // restarts from its start after each pass.
            var tweenData = new TweenData<Vector3>("cloud" + index, startPosition, finishPosition, Random.Range(TimeMin, TimeMax), LoopMode.Loop, Tweens.Linear)
            {
                Params = index,
                OnUpdate = MoveCloud
            };

            BasicTween<Vector3> tween = new BasicTween<Vector3>(tweenData);

            TweenManager.Add(tween);
        }

        void MoveCloud(FenneLio.TweenData<Vector3> data, Vector3 value)
        {
            int cloudIndex = (int) data.Params;
            ActiveClouds[cloudIndex].transform.localPosition = value;
        }

        Vector3 GetFinishPoint(Vector3 start)
        {
            // With Direction (3,4,0) and Distance 100, the finish is the start plus (60,80,0).
            return start + Direction.normalized*(float) Distance;
        }

        Vector3 GetStartingPoint()
        {
            return new Vector3(Random.Range(-300, 800), Random.Range(-500, 500), 0);
        }
    }
}
