// A character's table row (Table/Character): name, job, spine and base stats.
public class DesignCharacter
{
	public int _index;
	public int _name;
	public int _job;
	public string _spineFolder;
	public string _spineData;
	public int _attackType;
	public int _hp;
	public int _attack;
	public int _defense;
	public int _mobility;
	public int _lucky;
	public int _search;
	public int _produce;
	public int _excavate;
	public int _transport;
	public int _enchantPercent;
}
