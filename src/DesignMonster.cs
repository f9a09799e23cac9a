// A monster's table row (Table/Monster).
public class DesignMonster
{
	public int _index;
	public int _name;
	public int _grade;
	public string _spineFolder;
	public string _spineData;
}
