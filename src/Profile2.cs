/// <summary>
/// Short story 2: plays as short story 1 does, from its own talk table (setProfileCsvData reads
/// iProfileNum).
/// </summary>
public class Profile2 : Profile1
{
}
