/*
 * Loads the "Median" value from PlayerPrefs at start, falling back to 0.675. It writes the value
 * back whenever the component is disabled or destroyed. The calibration hooks contain no logic, so
 * the stored value is only ever written back unchanged.
 */
using UnityEngine;

public class CalibrationManager : MonoBehaviour 
    {
        /// <summary>
        /// Same default as the PlayerPrefs fallback in Start.
        /// </summary>
        private float m_CalibratedMedian = 0.675f;

        private void Start()
      {
        m_CalibratedMedian = PlayerPrefs.GetFloat ("Median", 0.675f);
        Calibrate ();
      }
      public void Calibrate()
        {
            

        }

        private void OnGUI()
        {
      
        }

        public void StopCalibration()
        {

        }
        public void SaveCalibration()
      {
        PlayerPrefs.SetFloat("Median", m_CalibratedMedian  );
        // Flushes PlayerPrefs to storage immediately rather than waiting for application exit.
        PlayerPrefs.Save();
      }
        void OnDestroy()
        {
        SaveCalibration();

        }
        void OnDisable()
        {
          SaveCalibration();
        }
        // Update is called once per frame
        private void Update()
        {
          

           
        }
    }
