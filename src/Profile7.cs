/// <summary>
/// Short story 7: plays as short story 1 does, from its own talk table (setProfileCsvData reads
/// iProfileNum).
/// </summary>
public class Profile7 : Profile1
{
}
