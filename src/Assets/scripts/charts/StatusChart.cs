/*
 * Animates a clock-style dial that shows how long a filter has been running. filterStarted puts
 * the filter's sprite on the dial and starts the clock; FixedUpdate then advances the elapsed time
 * and calls updateStatusChart, which turns the hand and swaps the four rim labels for each
 * 10-second band. filterEnded stops the clock but leaves ten more steps so the hand keeps moving
 * briefly. resetTime returns everything to zero and is called separately.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Random = UnityEngine.Random;
using Audio;
using UnityEngine.Localization.Components;
using filter;

namespace charts{
    public class StatusChart : MonoBehaviour{
        public GameObject hand;
        public GameObject timeText;
        /// <summary>
        /// Seconds elapsed since the last resetTime; filterStarted does not clear it.
        /// </summary>
        private float time;
        bool runs;
        /// <summary>
        /// Extra fixed steps to run after filterEnded; it keeps decreasing below zero while runs is
        /// true, but the check only needs it above zero after filterEnded sets 10.
        /// </summary>
        int counter;

        private void FixedUpdate(){
            if(runs || counter > 0){
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so at Unity's default 0.02
                // s the ten trailing steps add about 0.2 s.
                time += Time.deltaTime;
                updateStatusChart(time);
                counter--;
            }
        }

        public void resetTime(){
            time = 0;
            updateStatusChart(time);
            // Set after updateStatusChart, so this absolute rotation overrides the small turn that
            // call just applied.
            hand.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }

        public void updateStatusChart(float aTime){
            // The North label names the current band, so comparing against it avoids rewriting all
            // four labels on every step. For example 23.4 s falls in 20 to 30 and, unless North
            // already reads 20s, selects set 2.
            string s = timeText.transform.Find("North").gameObject.GetComponent<TextMeshProUGUI>().text;
            if(time < 10 && s != "0s"){
                setTimeTexts(0);
            }
            else if(time >= 10 && time < 20 && s!= "10s"){
                setTimeTexts(1);
            }
            else if(time >= 20 && time < 30 && s != "20s"){
                setTimeTexts(2);
            }
            else if(time >= 30 && time < 40 && s != "30s"){
                setTimeTexts(3);
            }
            else if(time >= 40 && s != "> 40s"){
                setTimeTexts(4);
            }

            // -36 degrees per second about Z is one full turn per 10 s, so each quarter turn
            // matches the 2.5 s spacing of the labels.
            hand.transform.RotateAround(hand.transform.position, new Vector3(0, 0, 1), -36*Time.deltaTime);
        }

        /// <summary>
        /// Indexes 0 to 3 label the band starting at 10 times the index in seconds, in 2.5 s steps
        /// (2 gives 20s, 22.5s, 25s, 27.5s); any other index shows only "&gt; 40s".
        /// </summary>
        private void setTimeTexts(int index){
            switch(index){
                case 0: timeText.transform.Find("North").gameObject.GetComponent<TextMeshProUGUI>().text = "0s";
                        timeText.transform.Find("East").gameObject.GetComponent<TextMeshProUGUI>().text = "2.5s";
                        timeText.transform.Find("South").gameObject.GetComponent<TextMeshProUGUI>().text = "5s";
                        timeText.transform.Find("West").gameObject.GetComponent<TextMeshProUGUI>().text = "7.5s";
                        break;
                case 1: timeText.transform.Find("North").gameObject.GetComponent<TextMeshProUGUI>().text = "10s"; 
                        timeText.transform.Find("East").gameObject.GetComponent<TextMeshProUGUI>().text = "12.5s";
                        timeText.transform.Find("South").gameObject.GetComponent<TextMeshProUGUI>().text = "15s";
                        timeText.transform.Find("West").gameObject.GetComponent<TextMeshProUGUI>().text = "17.5s";
                        break;
                case 2: timeText.transform.Find("North").gameObject.GetComponent<TextMeshProUGUI>().text = "20s";
                        timeText.transform.Find("East").gameObject.GetComponent<TextMeshProUGUI>().text = "22.5s";
                        timeText.transform.Find("South").gameObject.GetComponent<TextMeshProUGUI>().text = "25s";
                        timeText.transform.Find("West").gameObject.GetComponent<TextMeshProUGUI>().text = "27.5s";
                        break;
                case 3: timeText.transform.Find("North").gameObject.GetComponent<TextMeshProUGUI>().text = "30s";
                        timeText.transform.Find("East").gameObject.GetComponent<TextMeshProUGUI>().text = "32.5s";
                        timeText.transform.Find("South").gameObject.GetComponent<TextMeshProUGUI>().text = "35s";
                        timeText.transform.Find("West").gameObject.GetComponent<TextMeshProUGUI>().text = "37.5s";
                        break;
                default:timeText.transform.Find("North").gameObject.GetComponent<TextMeshProUGUI>().text = "> 40s";
                        timeText.transform.Find("East").gameObject.GetComponent<TextMeshProUGUI>().text = "";
                        timeText.transform.Find("South").gameObject.GetComponent<TextMeshProUGUI>().text = "";
                        timeText.transform.Find("West").gameObject.GetComponent<TextMeshProUGUI>().text = "";
                        break;
            }
        }

        public void filterStarted(BasicFilter filter){
            this.gameObject.transform.Find("Dial").gameObject.transform.Find("Dial Image").transform.gameObject.GetComponent<SpriteRenderer>().sprite = filter.sprite;
            runs = true;
        }

        public void filterEnded(BasicFilter filter){
            runs = false;
            counter = 10;
        }
    }
}
