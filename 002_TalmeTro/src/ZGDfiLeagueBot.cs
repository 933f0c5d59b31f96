/*
 * Holds one league bot's name and its matches as a map from time offset to valor, and answers
 * running-total queries over them.
 */
using System.Collections.Generic;
using System.Linq;

public class ZGDfiLeagueBot
{
    private readonly string _name;
    private readonly Dictionary<int, int> _dataMatches = new Dictionary<int, int>();

    public ZGDfiLeagueBot(string name)
    {
        _name = name;
    }

    public string name
    {
        get { return _name; }
    }

    public void Add(int timeSpan, int valor)
    {
        _dataMatches.Add(timeSpan, valor);
    }

    public bool Contains(int timeSpan)
    {
        return _dataMatches.ContainsKey(timeSpan);
    }

    public int GetValor(int timeSpan)
    {
        return _dataMatches[timeSpan];
    }

    /// <summary>
    /// Sums the valor of matches strictly before timeSpan. With matches {600: 20, 840: 30}, a query
    /// at 840 returns 20 and a query at 841 returns 50.
    /// </summary>
    public int GetValorAccumAt(int timeSpan)
    {
        int valorAccum = 0;
        foreach (int matchTimeSpan in _dataMatches.Keys)
        {
            if (matchTimeSpan < timeSpan)
            {
                valorAccum += _dataMatches[matchTimeSpan];
            }
        }

        return valorAccum;
    }

    public List<int> matchesTimes
    {
        get { return _dataMatches.Keys.ToList(); }
    }
}
