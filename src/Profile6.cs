/// <summary>
/// Short story 6: plays as short story 1 does, from its own talk table (setProfileCsvData reads
/// iProfileNum).
/// </summary>
public class Profile6 : Profile1
{
}
