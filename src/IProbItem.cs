/// <summary>
/// Weight source; StagePhase returns its prob field.
/// </summary>
public interface IProbItem{
	int GetProb();
}
