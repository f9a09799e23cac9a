// Combine rule by the materials' job grade (Table/CharacterCombine): slots needed and result job grade.
public class DesignCharacterCombine
{
	public int _jobGrade;
	public int _needSlot;
	public int _grade;
}
