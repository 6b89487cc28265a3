/*
 * Switches between game areas that all live in one Unity scene. Each area is a Transform, and
 * changing area moves the main camera in front of that Transform rather than loading another
 * scene. LoadScene picks the Transform for a Scene value, shows the zoom control only for the
 * three city areas, records CurrentScene and moves the camera. CurrentCityScene maps the city held
 * by GameManager to its area value.
 */
using System;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class SceneManager : MonoBehaviour
    {
        /// <summary>
        /// Areas the camera can move to; LoadScene has one case for each value and throws for any
        /// other value.
        /// </summary>
        public enum Scene
        {
            CityLondon,
            CityCologne,
            CitySanFrancisco,
            HQ,
            Battle,
            Tutorial1,
            Tutorial2,
            Credits
        }

        public Transform CityLondon;
        public Transform CityCologne;
        public Transform CitySanFrancisco;

        public Transform HQ;
        public Transform Battle;
        public Transform Tutorial1;
        public Transform Tutorial2;
        public Transform Credits;

        /// <summary>
        /// How far the camera is pulled back along the negative Z axis from an area's Transform.
        /// </summary>
        public int Distance;

        public Scene CurrentScene;

        /// <summary>
        /// Maps GameManager.CurrentCity to its city area; any city other than the three handled
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static Scene CurrentCityScene
        {
            get
            {
                switch (GameManager.CurrentCity)
                {
                    case GameManager.City.London:
                        return Scene.CityLondon;
                    case GameManager.City.Cologne:
                        return Scene.CityCologne;
                    case GameManager.City.SanFrancisco:
                        return Scene.CitySanFrancisco;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public void LoadScene(Scene scene)
        {
            Transform sceneTransform;

            switch (scene)
            {
                case Scene.CityLondon:
                    sceneTransform = CityLondon;
                    GameManager.GuiReference.Zoom.Show();
                    break;
                case Scene.CityCologne:
                    sceneTransform = CityCologne;
                    GameManager.GuiReference.Zoom.Show();
                    break;
                case Scene.CitySanFrancisco:
                    sceneTransform = CitySanFrancisco;
                    GameManager.GuiReference.Zoom.Show();
                    break;
                case Scene.HQ:
                    sceneTransform = HQ;
                    GameManager.GuiReference.Zoom.Hide();
                    break;
                case Scene.Battle:
                    sceneTransform = Battle;
                    GameManager.GuiReference.Zoom.Hide();
                    break;
                case Scene.Tutorial1:
                    sceneTransform = Tutorial1;
                    GameManager.GuiReference.Zoom.Hide();
                    break;
                case Scene.Tutorial2:
                    sceneTransform = Tutorial2;
                    GameManager.GuiReference.Zoom.Hide();
                    break;
                case Scene.Credits:
                    sceneTransform = Credits;
                    GameManager.GuiReference.Zoom.Hide();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("scene");
            }

            // CurrentScene is set before the camera moves, so it already names the new area when
            // the camera is positioned.
            CurrentScene = scene;
            // Example: an area Transform at (10, 0, 0) with Distance 20 puts the camera at (10, 0,
            // -20); the camera's rotation is not changed.
            Camera.main.transform.position = sceneTransform.position - Vector3.forward*Distance;
        }
    }
}
