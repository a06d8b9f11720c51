/*
 * Targets for JSON deserialization of one player's daily score; the wrapper's property name must
 * match the JSON key.
 */
using UnityEngine;

public class DailyUserHighscores
{
  public int score { get; set; }
  public int potionScore { get; set; }
  public int combinedScore { get; set; }
  public string playername { get; set; }
  public string potionIconData { get; set; }
  public int rank { get; set; }
}
public class RootObject
{
    public DailyUserHighscores DailyUserHighscores { get; set; }
}
