// A job grade's name by step (Table/CharacterJobGrade).
public class DesignCharacterJobGrade
{
	public int _jobGrade;
	public int _step;
	public int _name;
}
