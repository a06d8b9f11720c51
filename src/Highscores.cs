/*
 * Wraps the daily highscore rows under a "scores" key.
 */
using System.Collections.Generic;

public class Highscores
{
  public List<DailyUserHighscores> scores { get; set; }
}
