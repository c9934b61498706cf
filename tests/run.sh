#!/bin/bash
# End-to-end tests: starts the site on a fresh database, drives it with curl as a browser would, stops what it started.
cd "$(dirname "$0")/.."
rm -f src/App_Data/EventManagementDB.sqlite
./start.sh > /dev/null || exit 1
trap 'kill $(cat .run/mono.pid .run/nginx.pid); rm -rf "$J"' EXIT
U=http://127.0.0.1:8080 J=$(mktemp -d) pass=0 fail=0
# t NAME TEXT PATTERN: TEXT holds PATTERN (or, with a leading !, does not)
t() { if [[ $3 == !* ]]; then ! grep -q -- "${3#!}" <<<"$2"; else grep -q -- "$3" <<<"$2"; fi && pass=$((pass+1)) || { fail=$((fail+1)); echo "FAIL: $1"; }; }
get() { curl -sL -b $J/$1 -c $J/$1 -w '\nURL %{url_effective}' "$U$2"; }
# post JAR FORM_PAGE ACTION FIELDS...: posts the fields with the antiforgery token read from FORM_PAGE
post() {
  local tok=$(get $1 "$2" | grep -o '__RequestVerificationToken" type="hidden" value="[^"]*' | head -1 | sed 's/.*"//') jar=$1 url=$3; shift 3
  curl -sL -b $J/$jar -c $J/$jar -w '\nURL %{url_effective}' -F "__RequestVerificationToken=$tok" "${@/#/-F}" "$U$url"
}
login() { post $1 /Login/Login /Login/Login "email=$2" "password=$3"; }

home=$(get v /)
t "home lists upcoming events" "$home" "Music Festival"
t "home leaves out past events" "$home" "!Spring Fair"
t "wrong password is refused" "$(login v alice@example.com wrong)" "Invalid email or password"
t "user login lands on their dashboard" "$(login alice alice@example.com alice123)" "Welcome, Alice Smith"
t "admin login lands on admin dashboard" "$(login admin admin@example.com admin123)" "URL $U/Admin/Dashboard"

found=$(get v "/Event/Index?searchTitle=tECH")
t "title search ignores case" "$found" "Tech Conference"
t "title search leaves out others" "$found" "!Music Festival"
t "location search narrows" "$(get v "/Event/Index?searchLocation=lisbon")" "!Tech Conference"
t "date filter narrows" "$(get v "/Event/Index?dateFilter=2030-05-20")" "!Music Festival"
t "details need a login" "$(get v /Event/Details/1)" "URL $U/Login/Login"
t "details show the description" "$(get alice /Event/Details/1)" "Talks on software"
reg() { post alice /Event/Register/2 /Event/Register/2 "NumberOfSeats=$1"; }
t "registering seats" "$(reg 2)" "Successfully registered"
t "seats drop" "$(get alice /Event/Register/2)" "2 seats available"
t "a second request adds seats" "$(reg 1)" "updated successfully"
t "the form shows the seats booked" "$(get alice /Event/Register/2)" "Seats booked: 3"
t "at most 5 seats a request" "$(reg 6)" "maximum of 5 seats"
t "never more than are available" "$(reg 2)" "Not enough available seats"
t "refused requests change nothing" "$(get alice /Event/Register/2)" " 1 seats available"

echo "$pass passed, $fail failed"
[ $fail = 0 ]
