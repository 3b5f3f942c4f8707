namespace RPG
{
	/// <summary>
	/// Bit flags that can be combined; Mime uses the top bit of a byte, 128.
	/// </summary>
	public enum SkillSpecialEffect
	{
		None=0,					// nessun effetto speciale
		NoHate = 1 << 0,		// passa sotto il radar del nemico
		Hide = 1 << 1,			// prima fa invisibile e poi attacca
		Hunt = 1 << 2,         // prima fa invisibile, porizione di hate poi attacca
		Escape = 1 << 3,       // cattura chi ti ha ucciso
		Counter = 1 << 4,      // se sta bene ti colpisce! 
		Retarget = 1 << 5,		// cambia il target in un meno rumoroso
		Scan = 1<<6,            // rivela il target nel radar
		Mime = 1<<7
	}
}
