/*
 * Keeps the parsed movie rules grouped by prize and answers lookups by serial number, by prize, by
 * prize number and by a previous movie's follow-ups. Awake builds seven buckets and calls
 * LoadData, which reads movieRuleAsset through a MovieInfoLoader on the same GameObject and files
 * each record by its prize number. Prize numbers "0" to "5" have their own buckets, and every
 * other number goes to the NONE bucket. The string lookup searches and caches that bucket, and the
 * follow-up lookup searches only that bucket.
 */
using System;
using System.Collections.Generic;
using PachiSlot;
using UnityEngine;

namespace Evdevia
{
    public class MovieInfoManager : MonoBehaviour
    {
        public TextAsset movieRuleAsset;

        private Dictionary<Prize, List<MovieInfo>> movieRules;
        /// <summary>
        /// Holds FindAll results for prize numbers outside "0" to "5", keyed by the prize number
        /// string.
        /// </summary>
        private Dictionary<string, List<MovieInfo>> movieRuleCache; 

        private void Awake()
        {
            movieRules = new Dictionary<Prize, List<MovieInfo>>();
            movieRules.Add(Prize.NONE_PRIZE, new List<MovieInfo>());
            movieRules.Add(Prize.REPLAY, new List<MovieInfo>());
            movieRules.Add(Prize.BELL, new List<MovieInfo>());
            movieRules.Add(Prize.WATERMELON, new List<MovieInfo>());
            movieRules.Add(Prize.CHERRY_4_SCORE, new List<MovieInfo>());
            movieRules.Add(Prize.CHERRY_2_SCORE, new List<MovieInfo>());
            movieRules.Add(Prize.NONE, new List<MovieInfo>());
            
            movieRuleCache = new Dictionary<string, List<MovieInfo>>();
            
            LoadData();
        }

        /// <summary>
        /// Clears the existing lists in place rather than replacing them, so lists already handed
        /// out by GetMovieInfos stay the same objects and show the reloaded data. The cache is
        /// cleared too, so no earlier result survives. Awake must have built the dictionaries
        /// first.
        /// </summary>
        public void LoadData()
        {
            movieRules[Prize.NONE_PRIZE].Clear();
            movieRules[Prize.REPLAY].Clear();
            movieRules[Prize.BELL].Clear();
            movieRules[Prize.WATERMELON].Clear();
            movieRules[Prize.CHERRY_4_SCORE].Clear();
            movieRules[Prize.CHERRY_2_SCORE].Clear();
            movieRules[Prize.NONE].Clear();
            
            movieRuleCache.Clear();
            
            MovieInfoLoader loader = GetComponent<MovieInfoLoader>();
            MovieInfo[] allInfos = loader.Load(movieRuleAsset);

            // For example, a record with PrizeNumber "7" lands in the NONE bucket.
            foreach (var info in allInfos)
            {
                switch (info.PrizeNumber)
                {
                    case "0" :
                        movieRules[Prize.NONE_PRIZE].Add(info);
                        break;
                    
                    case "1":
                        movieRules[Prize.REPLAY].Add(info);
                        break;
                    
                    case "2":
                        movieRules[Prize.BELL].Add(info);
                        break;
                    
                    case "3":
                        movieRules[Prize.WATERMELON].Add(info);
                        break;
                    
                    case "4":
                        movieRules[Prize.CHERRY_4_SCORE].Add(info);
                        break;
                    
                    case "5":
                        movieRules[Prize.CHERRY_2_SCORE].Add(info);
                        break;
                    
                    default :
                        movieRules[Prize.NONE].Add(info);
                        break;
                }
            }      
        }

        public MovieInfo GetMovieInfo(string serialNumber)
        {
            MovieInfo movieInfo = null;
            
            // Searches the buckets in a fixed order and returns the first record with a matching
            // serial, or null when none matches. A serial present in two buckets yields the record
            // from the earlier bucket.
            if(movieInfo == null)
                movieInfo = movieRules[Prize.NONE_PRIZE].Find((x) => { return string.Equals(x.SerialNumber, serialNumber);});
            
            if(movieInfo == null)
                movieInfo = movieRules[Prize.REPLAY].Find((x) => { return string.Equals(x.SerialNumber, serialNumber);});
            
            if(movieInfo == null)
                movieInfo = movieRules[Prize.BELL].Find((x) => { return string.Equals(x.SerialNumber, serialNumber);});
            
            if(movieInfo == null)
                movieInfo = movieRules[Prize.WATERMELON].Find((x) => { return string.Equals(x.SerialNumber, serialNumber);});
            
            if(movieInfo == null)
                movieInfo = movieRules[Prize.CHERRY_4_SCORE].Find((x) => { return string.Equals(x.SerialNumber, serialNumber);});
            
            if (movieInfo == null)
                movieInfo = movieRules[Prize.CHERRY_2_SCORE].Find((x) => { return string.Equals(x.SerialNumber, serialNumber);});
            
            if (movieInfo == null)
                movieInfo = movieRules[Prize.NONE].Find((x) => { return string.Equals(x.SerialNumber, serialNumber);});

            return movieInfo;
        }
        
        /// <summary>
        /// Returns null for a null previous or one with no follow-ups. Each follow-up is looked up
        /// only in the NONE bucket, and one not found there adds a null entry, so the result has
        /// one item per follow-up, in order.
        /// </summary>
        public List<MovieInfo> GetMovieInfos(MovieInfo previous)
        {
            if (previous != null &&
                previous.NextCutscenes.Length > 0)
            {
                List<MovieInfo> movies = new List<MovieInfo>();
                List<MovieInfo> all = movieRules[Prize.NONE];
                foreach (MovieInfo.NextCutscene next in previous.NextCutscenes)
                {
                    var movie = all.Find((x) => { return string.Equals(x.SerialNumber, next.SerialNumber); });
                    movies.Add(movie);
                }

                return movies;
            }

            return null;
        }
        
        public List<MovieInfo> GetMovieInfos(Prize prize)
        {
            // Returns the stored list itself, so changes by the caller alter the rules. A Prize
            // with no bucket, such as BLACK_BAR_BONUS, throws KeyNotFoundException.
            return movieRules[prize];
        }

        public List<MovieInfo> GetMovieInfos(string prizeNumber, bool cached = true)
        {
            switch (prizeNumber)
            {
                case "0" :
                    return movieRules[Prize.NONE_PRIZE];
                case "1":
                    return movieRules[Prize.REPLAY];
                case "2":
                    return movieRules[Prize.BELL];
                case "3":
                    return movieRules[Prize.WATERMELON];
                case "4":
                    return movieRules[Prize.CHERRY_4_SCORE];
                case "5":
                    return movieRules[Prize.CHERRY_2_SCORE];
            }

            if (movieRuleCache.ContainsKey(prizeNumber))
            {
                return movieRuleCache[prizeNumber];
            }

            List<MovieInfo> result = movieRules[Prize.NONE].FindAll((x) => { return string.Equals(x.PrizeNumber, prizeNumber); });
            // Empty results are not cached, so an unknown prize number is rescanned on every call.
            // With cached false the scan result is not stored, but a cached entry is still
            // returned first.
            if (cached && result.Count > 0)
            {
                movieRuleCache[prizeNumber] = result;
            }

            return result;
        }
    }
}
