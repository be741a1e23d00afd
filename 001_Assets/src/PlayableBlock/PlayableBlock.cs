// 더미 블럭 파일들이 가져오는 이름공간 (쓰는 이름은 없다)
namespace PlayableBlock { }
