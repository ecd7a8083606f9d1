/*
 * Reads the "eventsLimitData" config, a JSON object whose keys name DataType values. JRLB entries
 * become FestivalPackage records and JRTKLB entries become FestivalTankPackage records, and each
 * list is kept in ascending ID order. LoadConfig must run before the getters, which either scan a
 * list for the first record whose IsActive is true or return the list itself. One try in
 * LoadConfig catches every parse error, so processing stops at the bad entry and records added
 * before it stay.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MiniJSON;

        public class EventsLimitData : IEventsLimitData, ICfgData
    {

        /// <summary>
        /// Gift package records from the JRLB key; LoadConfig clears this list before it parses.
        /// </summary>
        private List<FestivalPackage> FestivalPackage = new List<FestivalPackage>();

        /// <summary>
        /// Tank package records from the JRTKLB key, appended by FestivalTankPackage.
        /// </summary>
        private List<FestivalTankPackage> festivalTankPackages = new List<FestivalTankPackage>();

        public void LoadConfig()
        {
            try
            {
                string strConfigText = ConfigDataHelper.ReadFileContent("eventsLimitData");
                // The root must be a JSON object; any other shape makes the cast yield null, and
                // nothing is loaded.
                Dictionary<string, object> jsonRoot = Json.Deserialize(strConfigText) as Dictionary<string, object>;

                FestivalPackage.Clear();
                if (jsonRoot != null)
                {
                    foreach (KeyValuePair<string, object> I in jsonRoot)
                    {
                        // Enum.Parse throws on a key that names no DataType member, and the catch
                        // below then skips every key after it. Keys that parse but are neither
                        // JRLB nor JRTKLB fall to the default branch and are ignored.
                        DataType type = (DataType)Enum.Parse(typeof(DataType), I.Key);
                        List<object> elem = I.Value as List<object>;
                        switch (type)
                        {
                            case DataType.JRLB:
                                FestivalGiftPackage(type, elem);
                                break;
                            case DataType.JRTKLB:
                                FestivalTankPackage(type, elem);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Only the stack trace is logged, not the exception message.
                Debug.Log(err.StackTrace);
            }

        }

        /// <summary>
        /// Each element must be an object with ID, s (start time text), h, tag and panel keys;
        /// elements that are not objects are skipped. A missing key throws KeyNotFoundException out
        /// to LoadConfig's catch.
        /// </summary>
        private void FestivalGiftPackage(DataType key, List<object> festivalData)
        {
            foreach (var item in festivalData)
            {
                var period = item as Dictionary<string, object>;
                if (period != null)
                {
                    // duration goes through Convert.ToInt32, which takes the JSON number directly
                    // and rounds a fraction to the nearest even integer (2.5 becomes 2); the other
                    // integers go through int.Parse of their text.
                    FestivalPackage fp = new FestivalPackage()
                    {
                        ID = int.Parse(period["ID"].ToString()),
                        startTime = DateTime.Parse(period["s"].ToString()),
                        duration = Convert.ToInt32(period["h"]),
                        tag = period["tag"].ToString(),
                        panel = int.Parse(period["panel"].ToString()),
                        dataType = key
                    };
                    // The background name is built from the tag: tag "spring" gives
                    // "Holiday_spring0".
                    fp.BKG = "Holiday_" + fp.tag + "0";
                    FestivalPackage.Add(fp);
                }
                // The list is sorted by ascending ID after each element, so IDs read as 3, 1, 2
                // end as 1, 2, 3, and GetActivePeriod checks the lowest ID first.
                FestivalPackage.Sort((x, y) => { if (x.ID > y.ID) { return 1; } if (x.ID < y.ID) { return -1; } return 0; });
            }
        }

        /// <summary>
        /// Uses the same layout as the gift records, with index in place of panel. An element that
        /// is not an object leaves period null, so the indexer throws. h must be integer text,
        /// since int.Parse rejects "1.5".
        /// </summary>
        private void FestivalTankPackage(DataType key, List<object> festivalData)
        {
            foreach (var item in festivalData)
            {
                var period = item as Dictionary<string, object>;
                var FestivalTankPackage = new FestivalTankPackage();
                FestivalTankPackage.ID = int.Parse(period["ID"].ToString());
                FestivalTankPackage.startTime = DateTime.Parse(period["s"].ToString());
                FestivalTankPackage.duration = int.Parse(period["h"].ToString());
                FestivalTankPackage.tag = period["tag"].ToString();
                FestivalTankPackage.index = int.Parse(period["index"].ToString());
                FestivalTankPackage.dataType = key;
                this.festivalTankPackages.Add(FestivalTankPackage);
                // Keeps the same ascending ID order as the gift list.
                this.festivalTankPackages.Sort((x, y) => { if (x.ID > y.ID) { return 1; } if (x.ID < y.ID) { return -1; } return 0; });
            }
        }

        /// <summary>
        /// Returns the first gift package in ID order whose IsActive is true, or null if none is.
        /// </summary>
        public FestivalPackage GetActivePeriod()
        {
            foreach (var item in this.FestivalPackage)
            {
                if (item.IsActive)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the internal list itself, so any change the caller makes alters this object's
        /// data.
        /// </summary>
        public List<FestivalPackage> GetAllPeriod()
        {
            return this.FestivalPackage;
        }

        /// <summary>
        /// The same first-active lookup, over the tank packages.
        /// </summary>
        public FestivalTankPackage GetActiveFestivalTankPackage()
        {
            foreach (var period in festivalTankPackages)
            {
                if (period.IsActive)
                {
                    return period;
                }
            }
            return null;
        }

        /// <summary>
        /// Also the internal list, not a copy.
        /// </summary>
        public List<FestivalTankPackage> GetAllFestivalTankPackage()
        {
            return festivalTankPackages;
        }
    }
