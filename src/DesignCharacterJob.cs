// A job (Table/CharacterJob): its type (1 combat, 2 exploring, 3 work) and job grade.
public class DesignCharacterJob
{
	public int _index;
	public int _type;
	public int _jobGrade;
}
