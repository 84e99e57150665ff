using UnityEngine;

/// <summary>
/// The chapter scripts (Stg1.cs … Stg14.cs) are not in the build yet: they need StgBase's
/// investigation part (items, menus, zooms, results), which comes with them. GameManager names all
/// fourteen, so each has a class here until its own file comes in; delete it then. A chapter
/// started meanwhile only says so.
/// </summary>
public abstract class PendingChapter : StgBase
{
	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		Debug.LogWarning(GetType().Name + " is not in the build yet");
	}
}

public class Stg4 : PendingChapter { }
public class Stg5 : PendingChapter { }
public class Stg6 : PendingChapter { }
public class Stg7 : PendingChapter { }
public class Stg8 : PendingChapter { }
public class Stg9 : PendingChapter { }
public class Stg10 : PendingChapter { }
public class Stg11 : PendingChapter { }
public class Stg12 : PendingChapter { }
public class Stg13 : PendingChapter { }
public class Stg14 : PendingChapter { }
