/// <summary>
/// Short story 8: plays as short story 1 does, from its own talk table (setProfileCsvData reads
/// iProfileNum).
/// </summary>
public class Profile8 : Profile1
{
}
