public class Ranks
{
    private Player _player;
    private int _rank;
    /// <summary>
    /// Steps (completed task rounds) gathered toward the next rank.
    /// </summary>
    private int _step;

    public Ranks(Player player)
    {
        _player = player;
    }

    public int GetRank()
    {
        return _rank;
    }

    /// <summary>
    /// Only PlayerData calls this, while it loads, so nothing is saved here.
    /// </summary>
    public void SetRank(int rank)
    {
        _rank = rank;
    }

    /// <summary>
    /// With save false (during a load) the step is only stored. Otherwise reaching the steps of
    /// the current rank moves up one rank, keeping the surplus steps, and the result is saved.
    /// </summary>
    public void SetStep(int step, bool save)
    {
        _step = step;
        if (!save)
        {
            return;
        }

        int stepsToNextRank = RanksAndPerksManager.Link.GetStepBetweenRanks(_rank);
        if (_step >= stepsToNextRank && _rank < RanksAndPerksManager.MAX_COUNT_RANKS - 1)
        {
            _step -= stepsToNextRank;
            _rank++;
            _player.Perks.OpenLevel(_rank);
            DelegatesManager.OnPlayerReceivedRank(_rank);
        }
        _player.PlayerData.SaveRanks(_rank, _step);
    }

    public void AddStep(int count)
    {
        SetStep(_step + count, true);
    }
}
