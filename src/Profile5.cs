/// <summary>
/// Short story 5: as short story 2, with its own talk table.
/// </summary>
public class Profile5 : Profile2
{
}
